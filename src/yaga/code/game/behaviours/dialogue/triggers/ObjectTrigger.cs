/*
 * Trigger that changes its own object according to the first parameter. It can show, hide or
 * destroy the object, with near-player variants that act only when a Player-layer collider is
 * within 5 units. It can also enable its sprite, renderer or collider, mark its dialogue encounter
 * single-shot, or play an animation. For "playAnim", the parameters are saved and the entity
 * subscribes to its events; when the named animation reports Complete, an optional follow-up from
 * the third parameter starts and the subscription is dropped one frame later.
 */
using System.Collections;
using System.Collections.Generic;
using yaga.code.engine;
using yaga.code.game.utils;
using UnityEngine;

namespace yaga.code.game.behaviours.dialogue.triggers
{
    public class ObjectTrigger : MonoBehaviour, ITrigger
    {
        /// <summary>
        /// Parameters from the last playAnim call that named an animation. Index 1 is the animation
        /// to wait for, and index 2 is the optional follow-up.
        /// </summary>
        private string[] savedParams;
        private Entity entity;
        
        public void Trigger(params string[] parameters)
        {
            // Saved only when an animation name follows playAnim, because OnAnimationEvent
            // compares against savedParams[1].
            if (parameters.Length > 1 && parameters[0] == "playAnim") savedParams = parameters;
            if (parameters.Length == 0)
            {
                YagaDebug.LogError("ObjectTrigger: expecting parameter");
                return;
            }

            Collider2D c = null;
            string parameter = parameters[0];
            switch (parameter)
            {
                case "show":
                    gameObject.SetActive(true);
                    break;
                
                case "showSprite":
                    SpriteRenderer sr = GetComponent<SpriteRenderer>();
                    sr.enabled = true;
                    break;
                
                case "hide":
                    gameObject.SetActive(false);
                    break;
                
                case "destroy":
                    Destroy(gameObject);
                    break;

                case "destroyIfNearPlayer":
                    // The Player layer index is shifted into a mask, and the circle radius is 5
                    // world units.
                    c = Physics2D.OverlapCircle(transform.position, 5, 1 << LayerMask.NameToLayer("Player"));
                    if (c)
                    {
                        Destroy(gameObject);
                    }
                    break;
                
                case "hideIfNearPlayer":
                    c = Physics2D.OverlapCircle(transform.position, 5, 1 << LayerMask.NameToLayer("Player"));
                    if (c)
                    {
                        gameObject.SetActive(false);
                    }
                    break;
                    
                // Unlike "show", this enables only the renderer and leaves the object's active
                // state as it is.
                case "showIfNearPlayer":
                    c = Physics2D.OverlapCircle(transform.position, 5, 1 << LayerMask.NameToLayer("Player"));
                    if (c)
                    {
                        var r = gameObject.GetComponent<Renderer>();
                        if (r)
                        {
                            r.enabled = true;
                        }
                    }
                    break;
                
                case "playAnim":
                    string anim = parameters[1];
                    entity = gameObject.GetComponent<Entity>();
                    // Each playAnim call registers the handler again; the handler removes itself
                    // after the matching Complete event.
                    entity.RegisterForEvents(OnAnimationEvent);
                    YagaEventsHelper.ChangeAnimation(entity, anim);
                    break;

                case "enableCollider":
                    gameObject.GetComponent<Collider2D>().enabled = true;
                    break;
                
                case "disableInteraction":
                    // Marks the dialogue encounter as single-shot rather than removing the
                    // interaction at once.
                    GetComponent<DialogueEncounter>().SingleShotInteraction = true;
                    break;
            }
        }
        
        
        private void OnAnimationEvent(uint eventId, YagaEventArgs eventArgs)
        {
            if (eventId == YagaEvents.AnimationEvent)
            {
                var animationEventArgs = eventArgs as AnimationEventArgs;
                // Events for other animations, or for other stages of this one, are ignored and
                // the subscription stays.
                if (animationEventArgs.AnimationEvent == "Complete" &&
                    animationEventArgs.AnimationName == savedParams[1])
                {
                    // For example, the parameters playAnim, open, idle start idle once open
                    // completes; a missing or empty third parameter starts nothing.
                    if (savedParams.Length >= 3 && string.IsNullOrEmpty(savedParams[2]) == false)
                    {
                        YagaEventsHelper.ChangeAnimation(entity, savedParams[2], true);
                    }
                    StartCoroutine(UnregisterEntity());
                }
            }
        }

        private IEnumerator UnregisterEntity()
        {
            // Removal waits one frame instead of happening inside the handler that is running now.
            yield return null;
            entity.UnregisterFromEvents(OnAnimationEvent);
            // Cleared so a later playAnim call gets the entity again from this object.
            entity = null;
        }
    }
}
