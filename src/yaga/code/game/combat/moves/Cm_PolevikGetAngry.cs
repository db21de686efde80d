/*
 * Handles only the "Peak" event of "get_angry"; it takes the skeleton currently shown by the
 * entity's AnimationPlayback and sets its skin, so the swap happens mid-animation.
 */
namespace yaga.code.game.combat.moves
{
	using behaviours;
	using combat.datatypes;
	using Spine.Unity;

	/// <summary>
	/// Change the skin to no_hook after the animation peak
	/// </summary>
	public class Cm_PolevikGetAngry : CombatMoveScript
	{
		public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
		{
			base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);

			if (animationName == "get_angry" && eventName == "Peak")
			{
				AnimationPlayback animations = this.sourceEntity.GetComponent<AnimationPlayback>();
				SkeletonAnimation skeletonAnimation = animations.CurrentSkeleton;
				
				skeletonAnimation.skeleton.SetSkin("no_hook");
					
			}
		}
	}
}
