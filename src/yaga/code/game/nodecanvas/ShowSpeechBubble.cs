/*
 * Shows a speech bubble over a speaker with the configured text, width and scale. On the first
 * run, when SaveToBB holds nothing, it instantiates the template under the agent and stores the
 * instance there. Later runs reuse that bubble instead of creating more. It then configures the
 * SpeechBubble component and ends with success.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using yaga.code.game.ui;
using yaga.code.game.utils;

namespace yaga.code.game.nodecanvas
{
    [Name("Show Speech Bubble")]
    [Category("Yaga/Gameplay")]
    public class ShowSpeechBubble : ActionTask {
        public GameObject speechBubbleTemplate;
        
        public BBParameter<GameObject> speaker;
        
        [MultilineAttribute]
        public BBParameter<string> Text;
        public BBParameter<int> TextMaxWidth;
        public BBParameter<float> BubbleScale;
        public BBParameter<GameObject> SaveToBB;

        protected override string info {
            get {
                return "Show Speech Bubble";
            }
        }

        protected override void OnExecute ()
        {
            if (SaveToBB.value == null)
            {
                GameObject speechBubble = GameObject.Instantiate(speechBubbleTemplate);
                speechBubble.transform.SetParent(agent.gameObject.transform);
                SaveToBB.value = speechBubble;
            }
            
            // Settings are applied on every run, so a reused bubble takes the current text, width,
            // scale and speaker.
            SpeechBubble speechBubbleComponent = SaveToBB.value.GetComponent<SpeechBubble>();
            
            speechBubbleComponent.SetText(Text.value);
            speechBubbleComponent.MaxWidth = TextMaxWidth.value;
            speechBubbleComponent.Scale = BubbleScale.value;
            speechBubbleComponent.WorldTarget = speaker.value;
            speechBubbleComponent.Show(true);
            

            base.OnExecute ();
            EndAction(true);
        }
    }
}
