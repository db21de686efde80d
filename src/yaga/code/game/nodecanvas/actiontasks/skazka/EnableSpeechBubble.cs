/*
 * Sets the visibility of a SpeechBubble already stored on the blackboard from the Enabled flag,
 * and always finishes with success in the same call. Unlike ShowSpeechBubble, it creates nothing
 * and changes no text.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using yaga.code.game.ui;

namespace yaga.code.game.nodecanvas.actiontasks.skazka
{
    /// <summary>
    /// Shows or hides the bubble according to Enabled.
    /// </summary>
    [Category("Yaga"), Name("Enable Speech Bubble")]
    [Icon("Yaga")]
    public class EnableSpeechBubble : ActionTask {
        public BBParameter<bool> Enabled;
        public BBParameter<SpeechBubble> SpeechBubble;
        
        protected override void OnExecute() {
            base.OnExecute();
            
            if (Enabled.value)
            {
                SpeechBubble.value.Show(true);
            }
            else
            {
                SpeechBubble.value.Hide(false);
            }
            EndAction(true);
        }
    }
}
