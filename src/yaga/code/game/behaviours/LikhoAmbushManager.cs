/*
 * Runs Likho's ambush room. The player entering the trigger starts the ambush once, sets the
 * "ivan_is_during_ambush" world flag and a second later spawns the bad-luck effect. When that
 * effect reports its metadata event, the next buff from a shuffled list goes to each living enemy
 * under the "enemies" child, with a marker. Each kill reported while combat runs and enemies
 * remain starts another round. When combat ends, the flag is cleared, XPBonusOnWin is awarded and
 * a room victory is posted.
 */
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.buffs;
using yaga.code.game.combat;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
    class LikhoAmbushManager : YagaBehaviour
    {
        [Header("VFX")]
        public VFXBadLuckLikho VFXBadLuck;
        public GameObject LikhoMarker;
        public GameObject LikhoRoot;

        [Header("Enemy buffs")]
        public List<Buff> BuffList;

        [Header("Reward")]
        public float XPBonusOnWin = 100;

        private CombatEncounter CombatEncounter;
        private string uniqueName = "LikhoAmbushManager";
        /// <summary>
        /// Latches on the first Player entry so the ambush starts only once.
        /// </summary>
        private bool startAmbush;
        /// <summary>
        /// Set while a bad-luck effect is pending and cleared in its callback, so kills during that
        /// time do not stack extra effects.
        /// </summary>
        private bool isDuringLikhoCall;
        /// <summary>
        /// Incremented before use and wrapped to 0 past the end. With three buffs, the rounds use
        /// index 1, 2, 0, 1 and so on.
        /// </summary>
        int currentBuffIndex;

        public override void GetReferences()
        {
            base.GetReferences();

            CombatEncounter = GetComponent<CombatEncounter>();
            // Shuffled once when references are gathered, so each ambush instance keeps one random
            // buff order.
            ShuffleBuffList();
        }

        public override void OnUpdate()
        {
            base.OnUpdate();

            Globals.Instance.Events.ProcessPersistentEvents(
            EntityKilledEvent.ID, uniqueName, OnEntityKilledOrKnockedOut);
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.tag != "Player" || startAmbush)
            {
                return;
            }

            startAmbush = true;
            YagaGame.CurrentGame.WorldFlags.UpdateOrCreateNewFlag("ivan_is_during_ambush", "true");
            // Invoke looks the method up by name, so renaming TriggerLikhoBuff breaks this delayed
            // call.
            Invoke("TriggerLikhoBuff", 1);
        }

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);

            switch (eventId)
            {
                case AfterCombatEvent.ID:
                    {
                        YagaGame.CurrentGame.WorldFlags.UpdateOrCreateNewFlag("ivan_is_during_ambush", "false");
                        Globals.Instance.Events.PostPersistentEvent(
                    XPAwardEvent.ID,
                    new QuantityEventArgs { Amount = XPBonusOnWin });
                        Globals.Instance.Events.PostPersistentEvent(
                    RoomVictoryEvent.ID, null);
                        break;
                    }

                default:
                    break;
            }

        }
        void TriggerLikhoBuff()
        {
            if (isDuringLikhoCall)
            {
                return;
            }
            isDuringLikhoCall = true;
            VFXBadLuckLikho fxBadLuck = VFXBadLuck.Spawn<VFXBadLuckLikho>(LikhoRoot.transform);
            fxBadLuck.SetCallback(null, BadLuckEventCallback);
        }

        public void BadLuckEventCallback(uint eventId, YagaEventArgs eventArgs)
        {
            // The effect can call back for other events; only its metadata event applies a buff
            // round.
            if (eventId != MetadataEvent.ID)
            {
                return;
            }
            currentBuffIndex++;
            if (currentBuffIndex < 0 || currentBuffIndex >= BuffList.Count)
            {
                currentBuffIndex = 0;
            }
            var enemiesHolder = transform.Find("enemies");
            // Iterating a Transform visits only its direct children, so only enemies parented
            // straight under "enemies" are buffed.
            foreach (Transform enemyTr in enemiesHolder)
            {
                var enemyEnt = enemyTr.GetComponent<Entity>();
                var buffHolder = enemyTr.GetComponent<BuffHolder>();
                // An enemy counts only if it has a BuffHolder, carries the "enemy" tag and is not
                // dead; EnemiesStillAlive uses the same test.
                if (buffHolder != null && buffHolder.Entity.HasTag("enemy") && buffHolder.Entity.IsDead == false)
                {
                    LikhoMarker.Spawn(enemyTr);
                    buffHolder.AddBuff(BuffList[currentBuffIndex], null);
                }
            }
            isDuringLikhoCall = false;
        }

        private void OnEntityKilledOrKnockedOut(YagaEventArgs eventArgs)
        {
            var entityArgs = eventArgs as EntityKilledEventArgs;
            // No new round starts outside combat or once the last enemy has fallen.
            if (CombatEncounter.IsDuringCombat && EnemiesStillAlive())
            {
                TriggerLikhoBuff();
            }
        }

        private void ShuffleBuffList()
        {
            for (int i = 0; i < BuffList.Count; ++i)
            {
                var tmp = BuffList[i];
                // Picks from i to the end, with the upper bound exclusive, which shuffles the list
                // in place in the Fisher–Yates manner.
                int randomIndex = UnityEngine.Random.Range(i, BuffList.Count);
                BuffList[i] = BuffList[randomIndex];
                BuffList[randomIndex] = tmp;
            }
        }

        private bool EnemiesStillAlive()
        {
            var enemiesHolder = transform.Find("enemies");
            foreach (Transform enemyTr in enemiesHolder)
            {
                var enemyEnt = enemyTr.GetComponent<Entity>();

                var buffHolder = enemyTr.GetComponent<BuffHolder>();
                if (buffHolder != null && buffHolder.Entity.HasTag("enemy") && buffHolder.Entity.IsDead == false)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
