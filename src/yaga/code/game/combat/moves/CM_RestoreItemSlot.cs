/*
 * When the move is canceled, the caster's hammer is made visible again through EquipmentUtility.
 * Cancel is the only hook this script overrides, so a normal move end does nothing here.
 */
using System;
using Spine;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components;
using yaga.code.game.map_generation;
using yaga.code.game.spline;
using yaga.code.game.utils;
using static yaga.code.game.Strings;
using random = UnityEngine.Random;

namespace yaga.code.game.combat.moves
{
    internal class CM_RestoreItemSlot : CombatMoveScript
    {
        public override void OnCanceled()
        {
            base.OnCanceled();
            EquipmentUtility component = sourceEntity.GetComponent<EquipmentUtility>();
            component.SetHammerVisibility(isActive: true);
        }
    }
}
