/*
 * Asset holding a list of combat move declarations; AddNewCombatMoveInput appends a
 * default-constructed entry.
 */
using System.Collections.Generic;
using yaga.code.generics;
using UnityEngine;
using UnityEngine.Serialization;

namespace yaga.code.game.combat.datatypes
{
    public class IvanCombatMovesMap : ScriptableObject
    {
        /// <summary>
        /// Starts as an empty list rather than null.
        /// </summary>
        public List<IvanCombatMoveDeclaration> CombatMoves = new List<IvanCombatMoveDeclaration>();

        public void AddNewCombatMoveInput()
        {
            CombatMoves.Add(new IvanCombatMoveDeclaration());
        }
    }

}
