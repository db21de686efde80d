/*
 * Tracks the minions this wolf has spawned through their CharacterStats and reports how many are
 * still alive. GetMinionsCount prunes destroyed entries and those with willpower at or below zero
 * before counting.
 */
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.components;
using yaga.code.game.combat.attackers;
using yaga.code.game.spells;
using yaga.code.game.scriptableobjects;
using yaga.code.game.combat;
using yaga.code.game.combat.damagers;
using yaga.code.game.Pathfinding;
using yaga.code.game.utils;
using yaga.code.engine.systems;
using yaga.code.game.skills.triggered;

namespace yaga.code.game.behaviours
{
    public class WinterWolfBehaviour : YagaBehaviour
    {
        private List<CharacterStats> MinionsRoot;

        private void Start()
        {
            MinionsRoot = new List<CharacterStats>();
        }

        public int GetMinionsCount()
        {
            if ( MinionsRoot == null )
            {
                return 0;
            }

            // Iterates backwards so RemoveAt does not shift indices still to be visited.
            for ( var i = MinionsRoot.Count - 1; i >= 0; i-- )
            {
                if ( MinionsRoot[ i ] == null || MinionsRoot[ i ].CurrentWillpower <= 0 )
                {
                    MinionsRoot.RemoveAt( i );
                }
            }

            return MinionsRoot.Count;
        }

        public void AddMinion( GameObject Minion )
        {
            // Covers AddMinion being called before Start has created the list.
            if ( MinionsRoot == null )
            {
                MinionsRoot = new List<CharacterStats>();
            }

            MinionsRoot.Add( Minion.GetComponent< CharacterStats >() );
        }
    }
}
