/*
 * Defines the base for damager effects: ScriptableObjects whose Apply acts on one hit target using
 * the attack data, hit direction and attack values.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.behaviours;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components;
using yaga.code.game.components.attackdata;
using yaga.code.game.enums;
using yaga.code.game.utils;

namespace yaga.code.game.combat.datatypes {
   public abstract class DamagerEffect : ScriptableObject {
      public abstract void Apply(Entity target, AttackData attackData, Vector2 direction, AttackValues damageValues);
   }
}
