/*
 * Opens the crafting menu for the source's player controller, using the anvil's forge type, and
 * keeps the dialogue waiting until forging is skipped or succeeds. OnStart posts a persistent UI
 * request. Each OnUpdate then processes persistent ForgingSkipped and ForgingSucceeded events
 * under an id unique to this object, and either event ends the command.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.utils;
using yaga.code.game.behaviours;
using yaga.code.game.utils;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandOpenCrafting : SequencerCommandYagaBase
    {
        private Entity source;
        private AnvilBehaviour anvil;
        private string uniqueId;

        protected override void OnStart()
        {
            SetContinueBehaviour(true, true, false);

            source = GetSubject(0).GetComponent<Entity>();
            anvil = GetSubject(1).GetComponent<AnvilBehaviour>();

            // If either component is missing, a warning is logged and the command ends without
            // opening the menu.
            if (source == null || anvil == null)
            {
                YagaDebug.LogWarning("SequencerCommandOpenMultipleGiftUI: Invalid source and anvil");
                EndCommand();
                return;
            }

            // The key is built from this object's instance id, for example
            // "SequencerCommandOpenCrafting_1234", so each running instance has its own key.
            uniqueId = $"SequencerCommandOpenCrafting_{gameObject.GetInstanceID()}";

            Globals.Instance.Events.PostPersistentEvent(
                (uint)DaemonEvent.OpenCraftingUIRequested,
                new CraftingUIRequestedArgs { MenuName = "crafting_menu", ForgeType = anvil.ForgeType, PlayerController = source.GetComponent<yaga.code.game.behaviours.PlayerController>() });
        }

        protected override void OnUpdate()
        {
            Globals.Instance.Events.ProcessPersistentEvents((uint)DaemonEvent.ForgingSkipped, uniqueId, HandleForgingDone);
            Globals.Instance.Events.ProcessPersistentEvents((uint)DaemonEvent.ForgingSucceeded, uniqueId, HandleForgingDone);

            // base.OnUpdate still runs after both event checks.
            base.OnUpdate();
        }


        private void HandleForgingDone(YagaEventArgs args)
        {
            EndCommand();
        }
    }
}
