/*
 * Plays a spawn effect on this object and, half a second later, swaps its graphics when a dialogue
 * trigger fires. The first parameter "hide" turns the final graphics off. Any other value, or no
 * parameters, reveals the final graphics and hides the initial ones.
 */
using System.Collections;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours.dialogue.triggers;
using yaga.code.game.utils;

public class DomovoiBehaviour : YagaBehaviour, ITrigger
{
    public GameObject InitialGraphics;
    public GameObject FinalGraphics;
    public GameObject VFX;

    public void Trigger(params string[] parameters)
    {
        // With no parameters there is nothing to read, so this falls through to the reveal case.
        if(parameters.Length > 0){
            
            string animationType = parameters[0];

            // Only the exact string "hide" is matched; every other value reveals.
            switch(animationType){
                case "hide":
                    StartCoroutine(AnimateHide());
                    break;
                default:
                    StartCoroutine(AnimateReveal());
                    break;
            }
        } else {
            StartCoroutine(AnimateReveal());
        }
    }

    #region Animator Coroutines

    private IEnumerator AnimateHide()
    {
        VFX.SpawnAsVFX(transform);

        // The graphics change half a second after the effect spawns at this transform.
        yield return new WaitForSeconds(.5f);

        FinalGraphics.SetActive(false);
    }

    private IEnumerator AnimateReveal()
    {

        VFX.SpawnAsVFX(transform);

        yield return new WaitForSeconds(.5f);

        // InitialGraphics is optional; when unassigned only FinalGraphics is switched on.
        if(InitialGraphics) {
            InitialGraphics.SetActive(false);
        }
        FinalGraphics.SetActive(true);
    }
    
    #endregion
}
