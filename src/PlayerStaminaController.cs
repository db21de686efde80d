/*
 * Runs a three-state stamina regeneration cycle for a character each update. In Wait it
 * accumulates game time until DelayBeforeRegen has passed. In InProgress it adds
 * StaminaRecoveryRate times the elapsed game time to CharacterStats until the ratio reaches 1.
 * Stop holds timelapse at zero. Stamina use, or any hit with positive damage, sends the cycle back
 * to Wait with timelapse zeroed, so the delay restarts in full. OnUpdate moves Stop back to Wait
 * whenever stamina is below full, so the stopped state only lasts while stamina stays full.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game;
using yaga.code.game.behaviours;
using yaga.code.game.Systems;
using yaga.code.game.utils;
using BitStrap;

public class PlayerStaminaController : YagaBehaviour
{
    /// <summary>
    /// Seconds of game time that must accumulate in Wait before recovery begins; with 0.5, a hit
    /// followed by 0.5 s of elapsed game time switches to InProgress.
    /// </summary>
    public float DelayBeforeRegen = 0.5f;

    private bool shouldStartRegenerating;
    private bool hasStartedRegenerating;
    private float timelapse;

    private RegenerationState regenerationState;

    private CharacterStats stats;

   void Start()
    {
        stats = GetComponent<CharacterStats>();
        regenerationState = RegenerationState.RegenerationStateWait;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        if (stats.StaminaRatio < 1.0f && regenerationState == RegenerationState.RegenerationStateStop)
        {
            EnableStaminaRegeneration();
        }
        
        HandleStaminaRegeneration();
    }
    
    protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
    {
        base.OnSelfEvent(eventId, eventArgs);

        switch (eventId)
        {
            case (uint) YagaEventId.OnStaminaUse:
            {
                OnStaminaUsed(eventArgs);
                break;
            }
            case (uint) YagaEventId.OnHit:
            {
                OnHit(eventArgs);
                break;
            }
        }
    }

    private void OnHit(YagaEventArgs eventArgs)
    {
        var args = eventArgs as HitResultsEventArgs;
        // Hits that dealt no damage leave the regeneration cycle untouched.
        if (args.DamageTaken <= 0)
        {
            return;
        }

        timelapse = 0;
        regenerationState = RegenerationState.RegenerationStateWait;
    }

    private void OnStaminaUsed(YagaEventArgs eventArgs)
    {
        timelapse = 0;
        regenerationState = RegenerationState.RegenerationStateWait;
    }

    public void EnableStaminaRegeneration()
    {
        regenerationState = RegenerationState.RegenerationStateWait;
    }

    public void DisableStaminaRegeneration()
    {
        regenerationState = RegenerationState.RegenerationStateStop;
    }

    private void HandleStaminaRegeneration()
    {
        switch (regenerationState)
        {
            case RegenerationState.RegenerationStateStop:
                timelapse = 0;
                break;
            case RegenerationState.RegenerationStateInProgress:
            {
                // Recovery scales with frame time: a rate of 20 over 0.02 s of game time recovers
                // 0.4 stamina.
                float staminaToRecover = stats[Stat.StaminaRecoveryRate] * YagaTime.GetElapsedGameTime(entity);
                stats.RecoverStamina(staminaToRecover);
                if (stats.StaminaRatio >= 1.0f)
                {
                    regenerationState = RegenerationState.RegenerationStateStop;    
                }
            }
                break;
            case RegenerationState.RegenerationStateWait:
                timelapse += YagaTime.GetElapsedGameTime(entity);
                if (timelapse >= DelayBeforeRegen)
                {
                    regenerationState = RegenerationState.RegenerationStateInProgress;
                }
                break;
        }
    }
}
