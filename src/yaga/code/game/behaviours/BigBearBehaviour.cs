/*
 * Tracks the stats of minions spawned for the big bear and kills any that remain when the bear is
 * killed. Callers register minions with AddMinion, and GetMinionsCount prunes dead or destroyed
 * entries before counting.
 */
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine.systems;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.utils;
using yaga.code.game.combat;

namespace yaga.code.game.behaviours
{
    public class BigBearBehaviour : YagaBehaviour
    {
        private CombatMoves cm;
        private List<CharacterStats> MinionsRoot;

        public BigBearBehaviour()
        {

        }

        public override void GetReferences()
        {
            base.GetReferences();

            cm = GetComponent<CombatMoves>();
            MinionsRoot = new List<CharacterStats>();
        }

        public int GetMinionsCount()
        {
            if (MinionsRoot == null)
            {
                return 0;
            }

            // Walks backwards so RemoveAt does not shift unvisited items. For [a, dead, b] it
            // removes index 1 and returns 2.
            for (int i = MinionsRoot.Count - 1; i >= 0; i--)
            {
                if(MinionsRoot[i] == null || MinionsRoot[i].CurrentWillpower <= 0)
                {
                    MinionsRoot.RemoveAt(i);
                }
            }

            return MinionsRoot.Count;
        }

        public void AddMinion(GameObject Minion)
        {
            if (MinionsRoot == null)
            {
                MinionsRoot = new List<CharacterStats>();
            }

            // A minion without CharacterStats adds a null entry, which the next count removes.
            MinionsRoot.Add(Minion.GetComponent<CharacterStats>());
        }

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);
            if (eventId != EventIds.KILLED)
            {
                return;
            }

            OnDestroyedHandler(eventArgs);
        }

        /// <summary>
        /// Force-kills each listed minion when KILLED arrives for the bear.
        /// </summary>
        private void OnDestroyedHandler(YagaEventArgs eventArgs)
        {
            // Entries are not pruned here, so a destroyed minion left in the list is skipped
            // while the rest are killed.
            foreach(CharacterStats minionStat in MinionsRoot){
                if (minionStat == null)
                {
                    continue;
                }
                minionStat.ForceKillEnemy();
            }
        }
    }
}
