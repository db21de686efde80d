/*
 * Keeps a buff on the player only while the player stays inside the room of the current combat
 * encounter. OnApply finds that room by walking up from the encounter's transform and stores its
 * edges as margins. If there is no encounter, the buff removes itself at once. On each combat tick
 * the BuffHolder's position is tested against the margins, and the buff removes itself the first
 * time the player is outside.
 */
using UnityEngine;
using yaga.code.game.behaviours;
using yaga.code.game.combat;
using yaga.code.game.map_generation;

namespace yaga.code.game.buffs
{
    class ChortStaminaBuff : BuffEffect
    {
        float LeftMargin;
        float RightMargin;
        float TopMargin;
        float BottomMargin;

        /// <summary>
        /// Ensures RemoveBuff is requested only once, even if more ticks arrive afterwards.
        /// </summary>
        bool buffRemoved = false;


        BuffHolder IvanBH;
        PlayerCharacter playerChar;

        public override void OnApply(engine.Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);

            // IvanBH serves two jobs: its transform gives the position for the room test, and it
            // performs the buff removal.
            IvanBH = buffTarget.GetComponent<BuffHolder>();
            playerChar = buffTarget.GetComponent<PlayerCharacter>();

            if (playerChar.CurrentCombatEncounter)
            {
                YagaRoom yr = GetCurrentRoom(playerChar.CurrentCombatEncounter);

                if (yr)
                {
                    // Each margin is the room's centre plus or minus half its size. A centre x of
                    // 10 with a width of 8 gives a left margin of 6 and a right margin of 14.
                    LeftMargin = yr.transform.position.x - (yr.Size.x / 2f);
                    RightMargin = yr.transform.position.x + (yr.Size.x / 2f);

                    TopMargin = yr.transform.position.y + (yr.Size.y / 2f);
                    BottomMargin = yr.transform.position.y - (yr.Size.y / 2f);
                }

            }
            else 
            {
                // Without an active encounter the buff removes itself immediately, using the Id of
                // the Buff component on the same object.
                IvanBH.RemoveBuff(GetComponent<Buff>().Id);
            }
        }

        public override void OnBuffEvent(global::BuffEvent eventId, engine.Entity buffTarget, engine.Entity other = null, engine.HitResultsEventArgs hitResults = null)
        {
            if(eventId == BuffEvent.CombatTick)
            {
                if (!IvanIsInRoom())
                {
                    if (!buffRemoved)
                    {
                        buffRemoved = true;
                        IvanBH.RemoveBuff(GetComponent<Buff>().Id);
                    }
                }
            }

            base.OnBuffEvent(eventId, buffTarget, other, hitResults);
        }

        bool IvanIsInRoom()
        {
            // Positions exactly on an edge count as inside; only a position strictly beyond a
            // margin returns false.
            if (IvanBH.transform.position.x < LeftMargin)
            {
                return false;
            }
            if (IvanBH.transform.position.x > RightMargin)
            {
                return false;
            }
            if (IvanBH.transform.position.y < BottomMargin)
            {
                return false;
            }
            if (IvanBH.transform.position.y > TopMargin)
            {
                return false;
            }

            return true;
        }

        YagaRoom GetCurrentRoom(CombatEncounter combatEncounter)
        {

            // Starts at the encounter's parent rather than the encounter itself. Returns the
            // nearest ancestor that has a YagaRoom, or null if none does.
            for (Transform parent = combatEncounter.transform.parent; parent != null; parent = parent.parent)
            {
                YagaRoom room = parent.GetComponent<YagaRoom>();

                if (room)
                {
                    return room;
                }
            }

            return null;
        }
    }
}
