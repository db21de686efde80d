using System.Collections;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.gameplay;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
    /// <summary>
    /// What an entity leaves when it dies: its loot where it fell and, for the player, its
    /// experience. Summoned entities have both switched off. The body stays until removed.
    /// </summary>
    public class EntityDeath : YagaBehaviour
    {
        public LootDropConfig DropLoot;
        public bool AwardXP = true;

        /// <summary>
        /// Colliders that keep the body solid once it lies dead.
        /// </summary>
        public GameObject CorpseColliders;

        private bool removalScheduled;

        public override void Initialize()
        {
            base.Initialize();
            removalScheduled = false;
        }

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);

            if (eventId != Entity.EventDeath)
            {
                return;
            }

            if (AwardXP)
            {
                CharacterStats stats = GetComponent<CharacterStats>();
                if (stats)
                {
                    GameActions.AwardXP(transform.position, stats[Stat.XPValue]);
                }
            }

            if (DropLoot)
            {
                DropLoot.DropItems(transform.position, entity.Tags);
            }
        }

        /// <summary>
        /// Removes the body after the delay, if it is dead; once only.
        /// </summary>
        public void TryRemoveAfterDeath(float delay)
        {
            if (!entity.IsDead || removalScheduled)
            {
                return;
            }

            removalScheduled = true;
            StartCoroutine(RemoveAfter(delay));
        }

        private IEnumerator RemoveAfter(float delay)
        {
            yield return new WaitForSeconds(delay);
            gameObject.Recycle();
        }
    }
}
