/*
 * Trigger that turns the object's 2D collider on with the first parameter "enable" or off with
 * "disable". Any other value does nothing, and calling it without parameters only logs an error.
 */
using UnityEngine;

namespace yaga.code.game.behaviours.dialogue.triggers
{
    public class ColliderTrigger : MonoBehaviour, ITrigger
    {
        private Collider2D c;

        private void Awake()
        {
            // Cached once, so the collider must sit on this same object.
            c = GetComponent<Collider2D>();
        }

        public void Trigger(params string[] parameters)
        {
            if (parameters.Length == 0)
            {
                Debug.LogError("ColliderTrigger: expecting parameter");
                return;
            }

            string parameter = parameters[0];
            switch (parameter)
            {
                case "enable":
                    c.enabled = true;
                    break;

                case "disable":
                    c.enabled = false;
                    break;
            }
        }
    }
}
