/*
 * An interactable pillar that hands out a weapon. When interacted with, it posts a persistent
 * NewWeaponReceived event carrying the WeaponDefinition's asset name and the interacting entity's
 * id. It then disables itself. Enable toggles both the child "ability" icon and the required
 * InteractionPrompt together.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.scriptableobjects.crafting;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
    [RequireComponent(typeof(InteractionPrompt))]
    class WeaponPillar : YagaBehaviour
    {
        public WeaponDefinition Weapon;

        //*******************   EVENT HANDLING   ******************************//
        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);
            switch (eventId)
            {
                case Events.Interacted:
                    {
                        var interactArgs = eventArgs as InteractedWithEventArgs;

                        var args = new NewWeaponReceivedEventArgs();
                        args.WeaponName = Weapon.name;
                        args.EntityId = interactArgs.SourceEntity.Id;
                        Globals.Instance.Events.PostPersistentEvent(ExternalEvents.NewWeaponReceived, args);
                        // Turning off after posting hides the icon and deactivates the prompt, so
                        // the pillar is used once until Enable(true) is called.
                        Enable(false);
                        return;
                    }
            }
        }

        public void Enable(bool enabled)
        {
            EnableAbilityIcon(enabled);
            EnableInteractionPrompt(enabled);
        }

        private void EnableInteractionPrompt(bool enabled)
        {
            var prompt = GetComponent<InteractionPrompt>();
            prompt.Activate(enabled);
        }

        private void EnableAbilityIcon(bool enabled)
        {
            // Transform.Find searches only direct children, so this needs a direct child named
            // "ability".
            var icon = transform.Find("ability").gameObject;
            icon.SetActive(enabled);
        }
    }
}
