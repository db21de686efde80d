/*
 * Keeps this Image's sprite set to the portrait of the player's dominant personality. Start sets
 * it once, and each ReputationChanged event handled in Update sets it again.
 */
using UnityEngine;
using UnityEngine.UI;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.scriptableobjects;
using yaga.code.game.user_data.states;
using yaga.code.game.utils;

namespace yaga.code.game.ui
{
    public class UIAvatarManager : MonoBehaviour
    {
        private const string UniqueName = "ui_avatar_manager";
        private Image avatarImage;
        private void Start()
        {
            UpdateAvatarImage();
        }

        private void Update()
        {
            // Handled under the "ui_avatar_manager" UniqueName.
            Globals.Instance.Events.ProcessPersistentEvents(GameEventsProcessor.EventIdToId(GameEvents.ReputationChanged), UniqueName, HandleReputationChange);
        }

        private void HandleReputationChange(YagaEventArgs eventArgs)
        {
            Reputation playerReputation = YagaGame.CurrentGame.Player.Reputation;
            PersonalityData pd = playerReputation.GetDominantPersonalityData();
            // With no dominant personality, the current sprite is kept.
            if (pd != null)
            {
                // The Image is fetched on first use, so a call from Start does not depend on Awake
                // order.
                if (avatarImage == null)
                {
                    avatarImage = GetComponent<Image>();
                }

                avatarImage.sprite = pd.Portrait;
            }
        }

        public void UpdateAvatarImage()
        {
            // Passing null works because the handler never reads its event args.
            HandleReputationChange(null);
        }
    }
}
