/*
 * Base component for item effects; subclasses override the empty equip, unequip, consume and
 * pick-up hooks, each given the affected entity.
 */
using UnityEngine;

namespace yaga.code.game.items {
	public abstract class ItemEffect : MonoBehaviour {
		public string RuntimeUniqueId => name + GetInstanceID();

		public virtual void OnEquip(engine.Entity targetEntity) { }
		public virtual void OnUnequip(engine.Entity targetEntity) { }
		public virtual void OnConsumed(engine.Entity targetEntity) { }
		public virtual void OnPickUp(engine.Entity targetEntity) { }
	}
}
