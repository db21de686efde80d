/*
 * Spawns a VFX prefab as a child of the source when the named animation event fires.
 */
using static yaga.code.game.Strings;
using UnityEngine;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;

namespace yaga.code.game.combat.moves
{
   class CM_SpawnVFXOnAnimationEvent : CombatMoveScript
   {
      public GameObject VFXPrefab;

      [YagaProperty(typeof(Strings.AnimationEvents))]
      public string EventName;

      public override void OnAnimationEvent(
         string animationName,
         string eventName,
         float floatParam,
         int intParam,
         string stringParam)
      {
         base.OnAnimationEvent(
            animationName,
            eventName,
            floatParam,
            intParam,
            stringParam);

         if (EventName != eventName)
         {
            return;
         }

         var vfx = VFXPrefab.SpawnAsVFX(sourceEntity.transform,true);
         // Zeroing the local position centres the effect on the source, whatever the prefab's own
         // offset.
         vfx.transform.localPosition = Vector2.zero;
      }
   }
}
