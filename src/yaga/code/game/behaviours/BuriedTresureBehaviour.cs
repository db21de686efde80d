/*
 * Reacts to the treasure-dug message by awarding the shovel achievement, spawning a puff effect
 * and dropping the configured loot at the object's position, then turns off its circle collider.
 */
namespace yaga.code.game.behaviours
{
	using yaga.code.engine;
	using yaga.code.game.utils;

	using UnityEngine;
	using yaga.code.game.events;

	internal class BuriedTresureBehaviour : YagaBehaviour
	{
		public GameObject VFXPuff;

        public LootDropConfig Loot;
		protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
		{
			base.OnSelfEvent(eventId, eventArgs);
			if (eventId != Events.MESSAGE_TRESURE_DIGGED)
			{
				return;
			}
			this.TresureDiggedHandler(eventArgs);
		}

		private void TresureDiggedHandler(YagaEventArgs eventArgs)
		{
			YagaGame.CurrentGame.Achievements.AwardAchievement("achievement.tool_shovel");
			this.VFXPuff.Spawn(this.transform.position);
            Loot.DropItems(transform.position);
			this.GetComponent<CircleCollider2D>().enabled = false;
		}
	}
}
