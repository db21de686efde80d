/*
 * Posts the spawn-move-damager event to the entity, with no arguments, only when both the
 * animation name and the event name match the configured values.
 */
namespace yaga.code.game.combat.moves
{
   using datatypes;
   using static yaga.code.game.Strings;

   class CM_SpawnDamagerOnEventForAnimation : CombatMoveScript
   {
      [YagaProperty(typeof(Strings.AnimationEvents))]
      public string AnimationEvent;
      public string Animation;

      public override void OnAnimationEvent(
         string animationName,
         string eventName,
         float floatParam,
         int intParam,
         string stringParam)
      {
         if(Animation == animationName && eventName == AnimationEvent)
         {
            entity.PostSelfEvent(EventMessages.OnSpawnMoveDamager, null);
         }
      }
   }
}
