using System.Linq;
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.combat;
using yaga.code.game.effects;
using yaga.code.game.stories;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
    /// <summary>
    /// this class is at every personality change pillar object section 
    /// based on personality type from string it decides what to do
    /// </summary>
    [RequireComponent(typeof(InteractionPrompt))]
    public class PersonalityChangePillar : YagaBehaviour
    {
        public string PersonalityID;
        public string EventID;
        public int Score;
        public string Description;
     
        public float XPAward;
        public float BadLuckAwardAward=0.0f;
        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);
            if (eventId == EventNames.INTERACTED)
            {

                //Add the event to log
                YagaGame.CurrentGame.PersonalityTracker.AddEvent(PersonalityID, EventID, Score, Description);


                //send notification to player
                Globals.Instance.GameActions.ShowNotification(this.transform.position, PersonalityID + EventID + Score.ToString() + Description);
                
                // Bad luck and XP are granted only when they are non-zero.
                if (BadLuckAwardAward != 0)
                {
                    //add badlock to player
                    Globals.Instance.CurentGameState.GetPlayer().GetComponent<CharacterStats>().IncreaseBadLuck(BadLuckAwardAward, "Undefined");
                }

                if (XPAward != 0)
                {
                    Globals.Instance.Events.PostPersistentEvent(EventNames.ON_FRY_REQUESTED, new QuantityEventArgs { Amount = XPAward });
                }

                InteractionPrompt prompt = GetComponent<InteractionPrompt>();
                // The prompt is re-activated with the component's enabled flag.
                prompt.Activate(enabled);


               
            }
        }

    }
}
