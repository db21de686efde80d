/*
 * World charm that raises blood spill intensity on entity damage events.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.attributes;
using yaga.code.game.buffs;
using yaga.code.game.utils;

namespace yaga.code.game.scriptableobjects
{
    [CreateAssetMenu(menuName = "Yaga/Charms/WorldCharm Global Bloodspill")]
    public class WorldCharmGlobalBloodSpill : WorldCharmDefinition
    {
        public int BloodSpillBonus = 2;

		/// <summary>
		/// On EntityDamaged it adds BloodSpillBonus during preprocessing, so an intensity of 3 plus
		/// the default bonus of 2 gives 5; other events are ignored.
		/// </summary>
		public override void OnPreprocessEvent(uint eventId, YagaEventArgs eventArgs)
		{
			if (eventId == YagaEvents.EntityDamaged)
			{
				HitResultsEventArgs args = eventArgs as HitResultsEventArgs;
				args.BloodSpillIntensity += BloodSpillBonus;
			}
		}
    }
}
