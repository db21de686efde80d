/*
 * Base class for world charms; its preprocess hook is attached to the global event stream while
 * the charm is active.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.attributes;
using yaga.code.game.buffs;
using yaga.code.game.utils;

namespace yaga.code.game.scriptableobjects
{
	[CreateAssetMenu(menuName = "Yaga/Charms/WorldCharmDefinition")]
	public class WorldCharmDefinition : CharmDefinition
	{
		/// <summary>
		/// Calls must be paired: each activation adds one subscription and each deactivation
		/// removes one, so activating twice makes the handler run twice.
		/// </summary>
		public virtual void OnActivated()
		{
			Globals.Instance.Events.OnPreprocessEvent += OnPreprocessEvent;
		}

		public virtual void OnDeactivated()
		{
			Globals.Instance.Events.OnPreprocessEvent -= OnPreprocessEvent;
		}

		public virtual void OnEvent(BuffEvent eventId, Entity target, Entity other = null)
		{
		}

		public virtual void OnPreprocessEvent(uint eventId, YagaEventArgs eventArgs)
		{
		}
	}
}
