/*
 * Trigger that turns off the interaction prompt in this object's children, inactive ones included.
 * "disable" always turns it off and, when disableSpeechBubbleHint is set, also deactivates the
 * child greeting message object. "disableIfNearPlayer" turns it off only when a Player-layer
 * collider is within 5 units. Unknown parameters do nothing.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours.dialogue;

namespace yaga.code.game.behaviours.dialogue.triggers
{
    public class InteractionPromptTrigger : MonoBehaviour, ITrigger
    {
        /// <summary>
        /// Only the plain "disable" case reads this flag; the near-player case never hides the
        /// greeting.
        /// </summary>
        public bool disableSpeechBubbleHint = false;
        public void Trigger(params string[] parameters)
        {
            // Looked up again on every call, before the parameter check.
            var p = GetComponentInChildren<InteractionPrompt>(true); 
            
            if (parameters.Length == 0)
            {
                YagaDebug.LogError("InteractionPromptTrigger: expecting parameter");
                return;
            }

            string parameter = parameters[0];
            switch (parameter)
            {
                case "disable":
                    p.enabled = false;
                    if (disableSpeechBubbleHint)
                    {
                        var messages = GetComponentInChildren<GreetingMessage>(true); 
                        if (messages)
                        {
                            messages.gameObject.SetActive(false);
                        }
                    }
                   
                    break;

                case "disableIfNearPlayer":
                    // The radius is 5 world units, and the Player layer index is shifted into a
                    // mask.
                    Collider2D c = Physics2D.OverlapCircle(transform.position, 5, 1 << LayerMask.NameToLayer("Player"));
                    if (c)
                    {
                        p.enabled = false;
                        
                    }
                    break;
            }
        }
    }
}
