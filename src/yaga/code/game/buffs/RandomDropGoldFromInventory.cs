/*
 * Buff effect that makes the player drop coins at random intervals. OnApply caches the holder's
 * dialogue actor and picks the first delay. Each update adds the elapsed game time. Once the delay
 * has passed, the player has coins and no conversation is running, it resets the timer, picks a
 * new delay, removes a random amount of gold and spawns one coin pickup for each coin removed.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - Drop gold from inventory ")]
    class RandomDropGoldFromInventory : BuffEffect
    {
        public float MinTimeDelay = 5f;
        public float MaxTimeDelay = 10f;
        public int MinGoldAmount = 1;
        public int MaxGoldAmount = 10;

        private float timelapse;
        private float curentDropTime;
        private PixelCrushers.DialogueSystem.DialogueActor dialogueActor;
        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);
            dialogueActor = buffTarget.GetComponent<PixelCrushers.DialogueSystem.DialogueActor>();
            curentDropTime = Random.Range(MinTimeDelay, MaxTimeDelay);
        }

        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other, HitResultsEventArgs hitResults)
        {
            if (eventId == BuffEvent.Update)
            {
                timelapse += YagaTime.GetElapsedGameTime(buffTarget);
                if (timelapse >= curentDropTime && YagaGame.CurrentGame.Player.NrOfCoins > 0)
                {
                    // During a conversation the timer is not reset, so the drop happens on the
                    // first update after the conversation ends.
                    if (!dialogueActor.conversationOngoing)
                    {
                        timelapse = 0f;
                        curentDropTime = Random.Range(MinTimeDelay, MaxTimeDelay);

                        // Unity's integer Random.Range excludes the maximum, so with 1 and 10 the
                        // amount is 1 to 9. It is then capped at the player's coins, so rolling 7
                        // with only 3 coins drops 3.
                        int rndAmount = Random.Range(MinGoldAmount, MaxGoldAmount);

                        if (YagaGame.CurrentGame.Player.NrOfCoins < rndAmount)
                        {
                            rndAmount = YagaGame.CurrentGame.Player.NrOfCoins;
                        }
                        Globals.Instance.GameActions.ChangeGold(buffTarget, -rndAmount);

                        for (int i = 0; i < rndAmount; i++)
                        {
                            var dropPos = new Vector2(-0.2f, Random.Range(-0.1f, 0.1f));
                            Globals.Instance.GameActions.SpawnItem("item_coin_pickup", buffTarget.transform.position, dropPos, "drop");
                        }
                    }
                }
            }
        }
    }
}
