/*
 * Whenever the configured animation event fires, in any animation, posts the spawn-move-damager
 * event to the entity with no arguments.
 */
namespace yaga.code.game.combat.moves
{
   using datatypes;
   using static yaga.code.game.Strings;

   class CM_SpawnDamagerOnAnimationEvent : CombatMoveScript
   {
      [YagaProperty(typeof(Strings.AnimationEvents))]
      public string AnimationEvent;

      public override void OnAnimationEvent(
         string animationName,
         string eventName,
         float floatParam,
         int intParam,
         string stringParam)
      {
         if(eventName == AnimationEvent)
         {
            entity.PostSelfEvent(EventMessages.OnSpawnMoveDamager, null);
         }
      }
   }
}
