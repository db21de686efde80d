namespace yaga.code.game.behaviours
{
	using yaga.code.engine;
	using yaga.code.game.enums;
	using yaga.code.game.utils;
	using yaga.code.game.achievements;
	using yaga.code.game.managers.animationState;

	using UnityEngine;

	/// <summary>
	/// Slows the boss's own time scale the first time its health ratio drops below HealthTarget.
	/// </summary>
	internal class BossRageBehaviour : YagaBehaviour
	{
		[Header("Below this target boss will become enraged")]
		[Range(0,1)]
		public float HealthTarget;

		/// <summary>
		/// How fast is the world going to be when you're fighting the boss
		/// </summary>
		public float TimeScaleTarget;

		private CharacterStats stats;

		private bool enraged;

		public override void GetReferences()
		{
			base.GetReferences();
			this.stats = this.GetComponent<CharacterStats>();
		}

		public override void OnUpdate()
		{
			base.OnUpdate();
			this.TryToRage();
		}

		private void TryToRage()
		{
			// enraged latches, so healing back above the target neither restores nor reapplies the
			// time scale.
			if(!this.enraged && this.stats.HealthRatio < HealthTarget)
			{
				this.enraged = true;
				this.SetRageState();
			}
		}

		private void SetRageState()
		{
			// decrease TimeScale to a little something
			this.entity.TimeScaleBase = TimeScaleTarget;
		}
	}
}
