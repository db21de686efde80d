/*
 * Manages an interaction prompt around an entity. Two child sensor objects, sized by PromptData's
 * highlight and action radii, detect the player. The highlight zone fades Spine effects in and
 * out, and the action zone shows a button prompt bound to the player's controller. Pressing the
 * prompt deactivates it and posts InteractedWith to Owner or to its own entity. Entering an action
 * zone posts a persistent InteractionPromptShown event, and other prompts processing it in
 * OnUpdate leave their action zones. GetReferences creates the sensors, prompt and fader, so it
 * must run before Initialize, events or OnUpdate.
 */
using DG.Tweening;
using FMODUnity;
using PixelCrushers.DialogueSystem;
using Spine;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.audio;
using yaga.code.engine.systems;
using yaga.code.game.enums;
using yaga.code.game.map_generation;
using yaga.code.game.utils;
using yaga.code.game.ui;
using yaga.code.game.scriptableobjects.datatypes;
using global;
using yaga.code.game.components;
using static yaga.code.game.Strings;

namespace yaga.code.game.behaviours
{
    [RequireComponent(typeof(PromptData))]
    public class InteractionPrompt : YagaBehaviour
    {
        //*******************************************************************
        // Serialized Fields
        //*******************************************************************

        // The entity to send the InteractedWith event to when the player interacts with the
        // prompt. If it's not set, the prompt's own entity is used.
        [Header("Used for InteractedWith event")]
        public Entity Owner;

		public bool TriggerOnEnter;

        //*******************************************************************
        // Private Fields
        //*******************************************************************
        
        // User-inportant fields
        PromptData promptData;

        // Auxiliar fields
        bool userInHighlight;
        /// <summary>
        /// Gates sensor entries. It is cleared after an interaction, and both zones stay inert
        /// until Activate(true) is called.
        /// </summary>
        bool active;

        // GameObject components
        ButtonPrompt buttonPrompt;
        /// <summary>
        /// Both sensors report to this prompt's entity, and their EntityId tells OnSelfEvent which
        /// zone fired.
        /// </summary>
        ColliderSensor highlightSensor;
        ColliderSensor actionSensor;
        GameObject highlightSensorGO;
        GameObject actionSensorGO;

        /// <summary>
        /// Holds one spawned Spine object per PromptData.VisualEffects entry. Their alpha is
        /// rewritten from vfxFader every update.
        /// </summary>
        List<GameObject> visualEffects;

        /// <summary>
        /// TransitionTime is a full 0-to-1 fade. Fade calls scale it by the distance left to
        /// travel.
        /// </summary>
        Transition1D vfxFader;
        const float TransitionTime = 0.5f;

		/// <summary>
		/// Non-null only while a player is registered in the action zone. It blocks a second entry
		/// and makes leave handling skip when nobody entered.
		/// </summary>
		PlayerController playerController;

        /// <summary>
        /// Built from the instance id and used as this prompt's key when consuming persistent
        /// events.
        /// </summary>
        string UniqueName;


		public override void GetReferences()
		{
            UniqueName = "interaction_prompt_" + GetInstanceID().ToString();
            // The delegate is created once here and reused in every OnUpdate call.
            OnInteractionPromptShown_cb = OnInteractionPromptShown;

			base.GetReferences();
            promptData = GetComponent<PromptData>();

            // Get collider components
            highlightSensorGO = new GameObject("higlight_sensor");
            highlightSensorGO.transform.SetParent(transform);
            highlightSensorGO.transform.localPosition = Vector3.zero;
            highlightSensor = highlightSensorGO.AddComponent<ColliderSensor>();
            highlightSensor.UpdateColliderRadius(promptData.HighlightRadius);
            highlightSensor.Owner = entity;

            actionSensorGO = new GameObject("action_sensor");
            actionSensorGO.transform.SetParent(transform);
            actionSensorGO.transform.localPosition = Vector3.zero;
            actionSensor = actionSensorGO.AddComponent<ColliderSensor>();
            actionSensor.UpdateColliderRadius(promptData.ActionRadius);
            actionSensor.Owner = entity;

            // The instantiated prompt is parented without keeping its world position, then placed
            // by PromptData's offset and rotation and hidden.
            buttonPrompt = Instantiate(promptData.ButtonPrompt);
            buttonPrompt.transform.SetParent(transform, false);
            buttonPrompt.transform.localPosition = promptData.VisualsOffset;
            buttonPrompt.transform.localRotation = Quaternion.Euler(promptData.VisualsRotation);
            buttonPrompt.Hide(true);

            visualEffects = new List<GameObject>();

            foreach(PromptVFX vfx in promptData.VisualEffects)
			{
                GameObject vfxGO = vfx.VFX.SpawnAsVFX(transform);
                vfxGO.transform.localPosition = vfx.Offset;
                // The world rotation is fixed at 60° about X regardless of the parent's rotation.
                vfxGO.transform.rotation = Quaternion.Euler(60.0f, 0.0f, 0.0f);
                Skeleton skel = vfxGO.GetComponent<SkeletonAnimation>().skeleton;
                // Effects start fully transparent. OnUpdate then drives their alpha from vfxFader.
                skel.SetColor(new Color(skel.r, skel.g, skel.b, 0.0f));

                visualEffects.Add(vfxGO);
			}

            vfxFader = new Transition1D();
            // When a fade ends, VFXFaderFinished disables the effects if the player is no longer
            // in the highlight zone.
            vfxFader.TransitionEnded += VFXFaderFinished;
		}

		protected override void OnGlobalsLoaded()
		{
            // A null TextKey keeps the button prompt's existing text.
            if(promptData.TextKey != null)
            {
                buttonPrompt.TextKey = promptData.TextKey;
            }
			base.OnGlobalsLoaded();
		}

		/// <summary>
		/// Prompts start active. Activate(false) after an interaction switches both sensor objects
		/// off.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();
            Activate(true);
		}

        public void Activate(bool isActive)
        {
            active = isActive;
            // Unity's implicit bool check skips sensor objects that are not yet created or already
            // destroyed.
            if(highlightSensorGO)
            {
                highlightSensorGO.SetActive(isActive);
            }

            if (actionSensorGO)
            {
                actionSensorGO.SetActive(isActive);
            }
        }

		protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
		{
			base.OnSelfEvent(eventId, eventArgs);
            SensorEventArgs sensorEvent;
            switch (eventId)
            {
                case (uint)CommonEventTypes.SensorTriggered:
                    sensorEvent = eventArgs as SensorEventArgs;
                    // Highlight entry only counts while the prompt is active.
                    if(sensorEvent.EntityId == highlightSensor.EntityId && active)
					{
                        UserEnteredHighlightZone();
                    }

                    // The playerController == null check ignores new action-zone entries while a
                    // player is already registered.
                    if(sensorEvent.EntityId == actionSensor.EntityId && active && playerController == null)
                    {
                        UserEnteredActionZone(sensorEvent.OtherEntityId);
                        // UserEnteredActionZone leaves playerController null when the other entity
                        // isn't found or has no PlayerController. In that case nothing is posted.
                        if (playerController == null)
                            break;

                        // @HACK: this is in place to prevent the button-mash glitch during enemy fights.
                        // The issue might be more complex than I can actually figure out, so the real solution
                        // is still unknown.
                        var entityEvent = new EntityRefEventArgs {entity = entity};
                        // Other prompts pick this up in OnUpdate and drop their action zones. The
                        // sender ignores it because the entity matches its own.
                        Globals.Instance.Events.PostPersistentEvent((uint)ComplexExposedEvents.InteractionPromptShown, entityEvent);

                        // Posts a Button input tagged with the action sensor's id. A ButtonUp with
                        // the same id follows on leave, disable and destroy.
                        var args = new TouchSensorEventArgs { entityID = actionSensor.EntityId };
                        Globals.Instance.Events.PostPersistentEvent((uint)CommonInputEvents.Button, args);
                    }
                    break;
                case (uint)CommonEventTypes.SensorLeft:
                    sensorEvent = eventArgs as SensorEventArgs;
                    // Highlight leave is not gated by active, so the fade-out still runs after the
                    // prompt deactivates.
                    if(sensorEvent.EntityId == highlightSensor.EntityId)
					{
                        UserLeftHighlightZone();
                    }

                    // Cleanup and ButtonUp happen only when a registered player leaves.
                    if (sensorEvent.EntityId == actionSensor.EntityId && playerController != null)
                    {
                        UserLeftActionZone();

                        var args = new TouchSensorEventArgs { entityID = actionSensor.EntityId };
                        Globals.Instance.Events.PostPersistentEvent((uint)CommonInputEvents.ButtonUp, args);
                    }
                    break;
                default:
                    break;
            }
        }

		void UserEnteredHighlightZone()
		{
            EnableVFX(true);
            // Duration is proportional to the distance left. From alpha 0.25, reaching 1 takes 0.5
            // × 0.75 = 0.375 s.
            Fade(vfxFader, vfxFader.Value, 1.0f, TransitionTime * (1.0f - vfxFader.Value));
            userInHighlight = true;
        }

        void UserEnteredActionZone(int otherEntityId)
        {
            Entity player = Globals.Instance.EntityStore.GetEntityFromId(otherEntityId);
            if (player == null)
                return;
            playerController = player.GetComponent<PlayerController>();
            if (playerController == null)
                return;

            buttonPrompt.Show(playerController);
            // Subscribed here and removed in UserLeftActionZone. The entry guard on
            // playerController keeps it from being added twice.
            buttonPrompt.ControllerAwarePrompt.OnUserAction += OnUserAction;

            if(playerController)
			{
                playerController.IsNearPrompt = true;
            }
		}

		void UserLeftHighlightZone()
		{
            // From alpha 0.8, fading to 0 takes 0.5 × 0.8 = 0.4 s.
            Fade(vfxFader, vfxFader.Value, 0.0f, TransitionTime * vfxFader.Value);
            userInHighlight = false;
        }

        void UserLeftActionZone()
        {
            buttonPrompt.Hide(false);
            buttonPrompt.ControllerAwarePrompt.OnUserAction -= OnUserAction;
            // This also runs with no registered player, from disable, destroy or another prompt's
            // event. Removing a handler that was never added has no effect.
            if (playerController)
            {
                playerController.IsNearPrompt = false;
            }
            playerController = null;
        }

        void OnDisable()
        {
            // ButtonUp is posted before cleanup so that a Button posted on entry is matched even
            // when the prompt goes away with the player still inside.
            var args = new TouchSensorEventArgs { entityID = actionSensor.EntityId };
            Globals.Instance.Events.PostPersistentEvent((uint)CommonInputEvents.ButtonUp, args);

            UserLeftActionZone();
        }

        void OnDestroy()
        {
            var args = new TouchSensorEventArgs { entityID = actionSensor.EntityId };
            Globals.Instance.Events.PostPersistentEvent((uint)CommonInputEvents.ButtonUp, args);

            base.OnDestroy();
            UserLeftActionZone();
        }

        public override void OnUpdate()
		{
			base.OnUpdate();

            if (Globals.Instance)
            {
                // Consumes InteractionPromptShown events posted by any prompt, under this prompt's
                // own key.
                Globals.Instance.Events.ProcessPersistentEvents((uint)ComplexExposedEvents.InteractionPromptShown, UniqueName,
                    OnInteractionPromptShown_cb);
            }

            // The fader runs on UI time. Each effect's alpha is then set from its current value.
            vfxFader.Update(YagaTime.GetElapsedUITime());

            foreach (GameObject vfxGO in visualEffects)
            {
                Skeleton skel = vfxGO.GetComponent<SkeletonAnimation>().skeleton;
                skel.SetColor(new Color(skel.r, skel.g, skel.b, vfxFader.Value));
            }
        }

		YagaBusSystem.FrameEventCallback OnInteractionPromptShown_cb;
        /// <summary>
        /// Receives InteractionPromptShown from any prompt. Only an event naming another entity
        /// makes this prompt leave its action zone, so at most the newest prompt stays shown.
        /// </summary>
        void OnInteractionPromptShown(YagaEventArgs eventArgs)
		{
            var evt = eventArgs as EntityRefEventArgs;
            if (evt == null)
                return;

            // Only deactivate if we've received the event from a different interaction prompt.
            if (evt.entity == entity)
                return;

            UserLeftActionZone();
        }

        void OnUserAction(ControllerAwarePrompt sender)
        {
            // If a conversation is already running, the press is dropped and the player
            // unregistered. The prompt stays active but hidden until the action sensor reports a
            // fresh entry.
            if (DialogueManager.instance.isConversationActive)
            {
                YagaDebug.Log("Tried to enter a second conversation while another one active. Dismissing event");
                UserLeftActionZone();
                return;
            }

            // The interacting entity is the one holding the controller that pressed the prompt.
            var playerEntity = sender.CurrentController.GetComponent<Entity>();
            OnUserInteraction();

            // Falls back to this prompt's own entity when Owner is unassigned.
            Entity owner = Owner ?? entity;
            owner.PostSelfEvent((uint)CommonEventTypes.InteractedWith, 
                new InteractedWithEventArgs{SourceEntity = playerEntity});
        }
        
        void OnUserInteraction()
        {
            // Once deactivated, the prompt ignores new entries until something calls
            // Activate(true).
            Activate(false);
            UserLeftActionZone();
            UserLeftHighlightZone();

            YagaEventsHelper.PostUISoundEvent(UISfx.InteractionPromptActivated);
        }

        void EnableVFX(bool enabled)
        {
            foreach (GameObject vfx in visualEffects)
            {
                vfx.SetActive(enabled);
            }
        }

        void Fade(Transition1D fader, float startAlpha, float endAlpha, float transitionTime)
		{
            // A NaN duration becomes 0, so the fade completes at once.
            transitionTime = !float.IsNaN(transitionTime) ? transitionTime : 0.0f;
            fader.SetNewParameters(startAlpha, endAlpha, System.TimeSpan.FromSeconds(transitionTime));
        }

        #region EventReceiveflow
		void VFXFaderFinished()
		{
            // Effects are hidden only when a fade ends with the player outside the highlight zone.
            // A finished fade-in leaves them on.
            if(!userInHighlight)
			{
                EnableVFX(false);
			}
		}
        #endregion // EventReceiveflow
    }
}
