/*
 * Gameplay behaviours for characters and level objects, all driven by the engine's self-event and
 * update callbacks. CharacterStats turns Body, Mind and Fate plus keyed stat modifiers into a
 * table of derived stats. It recomputes that table when modifiers change or once per second, and
 * uses it to route damage through stamina into willpower, track bad luck and XP on the game's
 * player, and post death events. Chest, ChurchBellBehaviour and the chort behaviours react to kill
 * or animation events by dropping loot, playing a sound, spawning stench effects and buffing the
 * player. ColliderSensor turns tagged trigger contacts into enter and exit events, and
 * CombatBlocker toggles a collider together with its child visuals.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using yaga.code.engine;
using yaga.code.game.buffs;
using yaga.code.game.utils;
using yaga.code.game.combat;
using yaga.code.game.gameplay;
using yaga.code.game.components;
using yaga.code.game.map_generation;
using yaga.code.game.behaviours.dialogue;
using Random = UnityEngine.Random;

namespace yaga.code.game.behaviours
{
    /// <summary>
    /// Holds base attributes and derives every other Stat from them. Callers read results through
    /// the indexer or GetComputedStat, which need Initialize to have allocated the arrays first.
    /// </summary>
    public class CharacterStats : YagaBehaviour
{
    [Header("Main Stats")]
    public float Body;
    public float Mind;
    public float Fate;

    [Header("Stats Modifiers")]
    public List<StatMod> StatModifiers;

    [Header("Misc Stats")]
    public float PushbackOnAttacked;

    [Header("Flags (Runtime only)")]
    [Header("------Runtime Data-----")]
    public bool IsHurtboxDisabled;
    /// <summary>
    /// When set, DealDamage returns 1 without touching stamina or willpower.
    /// </summary>
    public bool GodMode;
    public bool IsInvisible;
    public bool IsUnderground; //workaround for IVAN-663 for changing layer to invisible when underground on attacks

    [Header("Dynamic Stats (Runtime only)")]
    public float CurrentStamina;
    /// <summary>
    /// Willpower is the life pool: ChangeWillpower calls KillMe whenever it leaves this at 0.
    /// </summary>
    public float CurrentWillpower;

    [Header("Derived Stats (Debug purpose only)")]
    public float DebugBody;
    public float DebugMind;
    public float DebugFate;
    public float DebugMaxHP;
    public float DebugMaxStamina;
    public float DebugMaxLuck;
    public float DebugStaminaRecoveringRate;
    public float DebugBaseDamage;
    public float DebugSpeed;
    public float DebugResistance;
    public float DebugWeight;
    public float DebugAttackSpeed;
    public float DebugCriticalChance;
    public float DebugBuyPriceMultiplier;
    public float DebugSellPriceMultiplier;

    [ContextMenu("Debug Derived")]
    public void DebugDerivedStats()
    {
        Initialize();
        UpdateAllStats();
    }

    //------------------------------------------------------------------

    float[] ComputedStats;

    /// <summary>
    /// Per-stat holder: Reset gives it a new base value, ApplyModifiers adds a modifier and
    /// ComputeValue yields the modified result.
    /// </summary>
    RawStat[] RawStats;

    /// <summary>
    /// Requests a full UpdateAllStats on the next OnUpdate; set by modifier changes and by the
    /// one-second timeout.
    /// </summary>
    bool isDirty = true;
    /// <summary>
    /// Seconds until a forced recompute, so base changes made elsewhere, such as player bonuses,
    /// are picked up within about a second even without a modifier change.
    /// </summary>
    float dirtyTimeout = 1;
    MovementData movementData;
    CombatMoves combatMoves;
    /// <summary>
    /// A non-null value marks this character as the player. XP, bad luck, base stat bonuses, the
    /// gold blessing, the low-willpower damage rules and the death camera shake all depend on it.
    /// </summary>
    PlayerReference playerRef;

    public float HealthRatio
    {
        // Combined fill of both pools; e.g. willpower 25/50 and stamina 35/70 gives 60/120 = 0.5.
        get { return (CurrentWillpower + CurrentStamina) / (this[Stat.MaxWillpower] + this[Stat.MaxStamina]); }
    }

    public float WillpowerRatio
    {
        get { return CurrentWillpower / this[Stat.MaxWillpower]; }
    }

    public float StaminaRatio
    {
        get { return CurrentStamina / this[Stat.MaxStamina]; }
    }

    public float LuckRatio => 1f - BadLuckRatio;

    public float BadLuckRatio
    {
        // For non-player characters CurrentBadLuck reads 0, so this ratio is 0 for them.
        get { return Mathf.Clamp01(CurrentBadLuck / this[Stat.MaxBadLuck]); }
    }

    public float XPRatio
    {
        get { return CurrentXP / this[Stat.MaxXP]; }
    }

    public float UseableStamina // This is stam + will
    {
        get { return CurrentStamina + CurrentWillpower; }
    }

    /// <summary>
    /// XP lives on the current game's Player object, not on this component; without a
    /// PlayerReference reads return 0 and writes are dropped.
    /// </summary>
    public float CurrentXP //powers lift
    {
        get
        {
            if (!playerRef) { return 0; }
            return YagaGame.CurrentGame.Player.XP;
        }

        set
        {
            if (!playerRef) { return; }
            YagaGame.CurrentGame.Player.XP = value;
        }
    }

    /// <summary>
    /// Same storage rule as CurrentXP: bad luck is kept on the game's Player and ignored for other
    /// characters.
    /// </summary>
    public float CurrentBadLuck //curse
    {
        get
        {
            if (!playerRef) { return 0; }
            return YagaGame.CurrentGame.Player.BadLuck;
        }
        set
        {
            if (!playerRef) { return; }
            YagaGame.CurrentGame.Player.BadLuck = value;
        }
    }

    /// <summary>
    /// Returns the cached value without recomputing, so results can lag modifier changes until the
    /// next OnUpdate or ComputeStat.
    /// </summary>
    public float this[Stat index]
    {
        get
        {
            return ComputedStats[(int)index];
        }
    }

    /// <summary>
    /// Recomputes one stat at once instead of waiting for the dirty flag. Stats derived from the
    /// recomputed one are not refreshed here.
    /// </summary>
    public void ComputeStat(Stat stat)
    {
        RawStats[(int)stat].Reset(GetStatValue(stat));
        ApplyStatModifiers(stat);

        ComputedStats[(int)stat] = RawStats[(int)stat].ComputeValue();
    }

    /// <summary>
    /// Marks stats dirty even when the id already exists. A second call with the same id keeps the
    /// original multiplier and bonus, so changing a modifier needs RemoveStatMod first.
    /// </summary>
    public void AddStatMod(string id, Stat stat, float multiplier = 1f, float bonus = 0f)
    {
        isDirty = true;
        if (HasStatMod(id) == null)
        {
            StatMod statMod = new StatMod
            {
                Source_id = id,
                Stat = stat,
                Multiplier = multiplier,
                Bonus = bonus
            };
            StatModifiers.Add(statMod);
        }
    }

    /// <summary>
    /// Returns the first modifier with this source id, or null when none matches.
    /// </summary>
    public StatMod HasStatMod(string id)
    {
        foreach (StatMod statMod in StatModifiers)
        {
            if (statMod.Source_id == id)
            {
                return statMod;
            }
        }

        return null;
    }

    /// <summary>
    /// Scans from the end and removes only the last entry with this id; the change takes effect at
    /// the next OnUpdate recompute.
    /// </summary>
    public void RemoveStatMod(string id)
    {
        isDirty = true;

        for (int i = StatModifiers.Count - 1; i >= 0; i--)
        {
            if (StatModifiers[i].Source_id == id)
            {
                StatModifiers.RemoveAt(i);
                break;
            }
        }
    }

    public override void GetReferences()
    {
        // MovementData and PlayerReference may be absent; the code checks them before use.
        movementData = GetComponent<MovementData>();
        combatMoves = GetComponent<CombatMoves>();
        playerRef = GetComponent<PlayerReference>();
    }

    public override void Initialize()
    {
        base.Initialize();

        // Size 32 caps how many Stat values can be stored; every Stat cast to an index must stay
        // below it.
        RawStats = new RawStat[32];

        ComputedStats = new float[32];

        // Built in index order, so while the Body, Mind or Fate entries are still null,
        // GetStatValue falls back to GetBaseStat for them.
        for (int i = 0; i < RawStats.Length; ++i)
        {
            RawStats[i] = new RawStat(GetStatValue((Stat)i));
        }

        isDirty = true;
        // Recompute before filling the pools: both pools start at their maximum, which is only
        // known after this call.
        UpdateAllStats();

        // UpdateAllStats clamped the pools against ComputedStats, which is all zero on the first
        // run, so they are set to full only afterwards.
        CurrentWillpower = ComputedStats[(int)Stat.MaxWillpower];
        CurrentStamina = ComputedStats[(int)Stat.MaxStamina];
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        // The countdown uses YagaTime's elapsed time; once it drops below 0 it rearms to one
        // second and flags a full recompute.
        dirtyTimeout -= YagaTime.GetElapsedTime();
        if (dirtyTimeout < 0)
        {
            dirtyTimeout = 1;
            isDirty = true;
        }

        if (isDirty)
        {
            UpdateAllStats();
            isDirty = false;
        }

        // Speed and weight are pushed every frame, even when no recompute happened.
        PushStats();
    }

    public void PushStats()
    {
        if (movementData != null)
        {
            movementData.SetSpeed(ComputedStats[(int)Stat.Speed]);
            movementData.SetWeight(ComputedStats[(int)Stat.Weight]);
        }
    }

    /// <summary>
    /// Applies every matching modifier to the stat's RawStat in list order. The pool clamps below
    /// read this[...], which still holds the previous computed maximum because ComputedStats is
    /// written only after the modifiers are applied.
    /// </summary>
    void ApplyStatModifiers(Stat stat)
    {
        foreach (StatMod statMod in StatModifiers)
        {
            if (statMod.Stat == stat)
            {
                RawStats[(int)stat].ApplyModifiers(statMod.Multiplier, statMod.Bonus);
            }
        }

        if (stat == Stat.MaxStamina)
        {
            CurrentStamina = Mathf.Clamp(CurrentStamina, 0, this[Stat.MaxStamina]);
        }
        if (stat == Stat.MaxWillpower)
        {
            CurrentWillpower = Mathf.Clamp(CurrentWillpower, 0, this[Stat.MaxWillpower]);
        }
    }

    /// <summary>
    /// Inspector value plus the game's Player bonus when this is the player; e.g. Body 2 with
    /// BodyBonus 1 gives 3. Every other stat has base 0.
    /// </summary>
    float GetBaseStat(Stat stat)
    {
        switch (stat)
        {
            case Stat.Body:
                var body = Body;
                if (playerRef) { body += YagaGame.CurrentGame.Player.BodyBonus; }
                return body;
            case Stat.Mind:
                var mind = Mind;
                if (playerRef) { mind += YagaGame.CurrentGame.Player.MindBonus; }
                return mind;
            case Stat.Fate:
                var fate = Fate;
                if (playerRef) { fate += YagaGame.CurrentGame.Player.FateBonus; }
                return fate;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Base formula for one stat before its own modifiers. Derived stats read Body, Mind and Fate
    /// from their RawStats, so those inputs include modifiers, while the Body, Mind and Fate cases
    /// return the unmodified base.
    /// </summary>
    public float GetStatValue(Stat stat)
    {
        float bodyPoints = RawStats[(int)Stat.Body] == null ? GetBaseStat(Stat.Body) : RawStats[(int)Stat.Body].ComputeValue();
        float mindPoints = RawStats[(int)Stat.Mind] == null ? GetBaseStat(Stat.Mind) : RawStats[(int)Stat.Mind].ComputeValue();
        float fatePoints = RawStats[(int)Stat.Fate] == null ? GetBaseStat(Stat.Fate) : RawStats[(int)Stat.Fate].ComputeValue();

        switch (stat)
        {
            case Stat.Body: // Level of character, not really used
                return GetBaseStat(Stat.Body);
            case Stat.Mind: // Level of character, not really used
                return GetBaseStat(Stat.Mind);
            case Stat.Fate: // Level of character, not really used
                return GetBaseStat(Stat.Fate);

            // With Mind 2 max willpower is 10 + 40 = 50; Body 3 gives 70 stamina; Fate 1 gives 50
            // max bad luck.
            case Stat.MaxWillpower:  // max HP point
                return 10 + mindPoints * 20;
            case Stat.MaxStamina:   // max Stamina
                return 10 + bodyPoints * 20;
            case Stat.MaxBadLuck: // max Bad Luck
                return 25 + fatePoints * 25;
            // Body 3 and Fate 1 give damage 5 + 15 + 1 = 21 and weight 5 + 6 = 11.
            case Stat.Damage:
                return 5 + bodyPoints * 5 + fatePoints * 1;
            case Stat.StaminaRecoveryRate:
                return 2 * (bodyPoints + mindPoints);
            case Stat.XPValue:
                return 20 * (bodyPoints + mindPoints + fatePoints);
            case Stat.MaxXP:
                return 100 + 100f * (bodyPoints + mindPoints + fatePoints);
            case Stat.Weight:
                return 5f + bodyPoints * 2f;
            // Speed and attack speed follow the weakest attribute: Body 3, Mind 2, Fate 1 give
            // speed 2 + 2/2 = 3 and attack speed 1 + 0.05 * 1 = 1.05.
            case Stat.Speed:
                return 2 + Math.Min((bodyPoints), (mindPoints)) / 2f;
            case Stat.AttackSpeed:
                return 1 + 0.05f * Mathf.Min((bodyPoints), (mindPoints), (fatePoints));
            // Bad luck lowers the crit chance: Fate 2 at BadLuckRatio 0.4 gives 3 - 2 = 1, and the
            // floor keeps it from going negative.
            case Stat.CriticalChance:
                return Mathf.Max(0f, fatePoints * 1.5f - (BadLuckRatio * 5f));
            case Stat.StaminaUsePassthroughMultiplier:
                return 0.5f;

            // Multiplier stats start at 1 and bonus stats at 0, so only modifiers move them away
            // from neutral.
            case Stat.IncomingDamageMultiplier:
            case Stat.StaminaCostMultiplier:
            case Stat.LuckCostMultiplier:
            case Stat.StaminaDamagePassthroughMultiplier:
            case Stat.XPGainMultiplier:
            case Stat.MagicItemCostMultiplier:
            case Stat.SecondaryAttackCostMultiplier:
            case Stat.KopeksDropMultiplier:
            case Stat.BodyPartsDropMultiplier:
            case Stat.DodgeStaminaCostMultiplier:
            case Stat.HitChance:
                return 1;

            case Stat.IncomingDamageCriticalChanceBonus:
            case Stat.DamagersOnHitBonus:
            case Stat.ProjectilesBonus:
            case Stat.Resistance:
                return 0;

            case Stat.SellPriceMultiplier:
            case Stat.BuyPriceMultiplier:
                return 1;
        }
        // Stats not listed above have base 0.
        return 0;
    }

    public float GetComputedStat(Stat stat)
    {
        return ComputedStats[(int)stat];
    }

    /// <summary>
    /// Order matters: the three base stats are reset and modified first, so every derived stat in
    /// the loop below reads their modified values through GetStatValue.
    /// </summary>
    void UpdateAllStats()
    {
        {
            RawStats[(int)Stat.Body].Reset(GetBaseStat(Stat.Body));
            RawStats[(int)Stat.Mind].Reset(GetBaseStat(Stat.Mind));
            RawStats[(int)Stat.Fate].Reset(GetBaseStat(Stat.Fate));

            ApplyStatModifiers(Stat.Body);
            ApplyStatModifiers(Stat.Mind);
            ApplyStatModifiers(Stat.Fate);
        }

        // Resets each remaining stat from its formula and reapplies its modifiers; values are
        // copied into ComputedStats only afterwards, in the final loop.
        for (int i = 3; i < RawStats.Length; ++i)
        // the way this is computed, we need to make sure all stats are calculated
        {
            RawStats[i].Reset(GetStatValue((Stat)i));

            ApplyStatModifiers((Stat)i);
        }

        for (int i = 0; i < RawStats.Length; ++i)
        // the way this is computed, we need to make sure all stats are calculated
        {
            ComputedStats[i] = RawStats[i].ComputeValue();
        }

        DebugBody = ComputedStats[(int)Stat.Body];
        DebugMind = ComputedStats[(int)Stat.Mind];
        DebugFate = ComputedStats[(int)Stat.Fate];
        DebugMaxHP = ComputedStats[(int)Stat.MaxWillpower];
        DebugMaxStamina = ComputedStats[(int)Stat.MaxStamina];
        DebugMaxLuck = ComputedStats[(int)Stat.MaxBadLuck];
        DebugStaminaRecoveringRate = ComputedStats[(int)Stat.StaminaRecoveryRate];
        DebugBaseDamage = ComputedStats[(int)Stat.Damage];
        DebugSpeed = ComputedStats[(int)Stat.Speed];
        DebugResistance = ComputedStats[(int)Stat.Resistance];
        DebugWeight = ComputedStats[(int)Stat.Weight];
        DebugAttackSpeed = ComputedStats[(int)Stat.AttackSpeed];
        DebugCriticalChance = ComputedStats[(int)Stat.CriticalChance];
        DebugSellPriceMultiplier = ComputedStats[(int)Stat.SellPriceMultiplier];
        DebugBuyPriceMultiplier = ComputedStats[(int)Stat.BuyPriceMultiplier];
    }

    /// <summary>
    /// Handles regeneration and animation events, then passes the event to the base handler.
    /// </summary>
    protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
    {

        if (eventId == EventIdentifiers.StatHealthRegeneratedEvent)
        {
            var regenArgs = eventArgs as HealthRegenerationEventArgs;
            // Regeneration goes through HealUp, so it does nothing once willpower is 0.
            HealUp(regenArgs.HealthRegenerated);
        }
        if (eventId == EventIdentifiers.AnimationStringEvent)
        {
            OnAnimationEvent(eventArgs);
        }

        base.OnSelfEvent(eventId, eventArgs);
    }
    void OnAnimationEvent(YagaEventArgs eventArgs)
    {
        AnimationEventArgs args = eventArgs as AnimationEventArgs;

        if(args.AnimationEvent== "Hurtbox")
        {
            // An IntParam of 0 disables the hurtbox; any other value enables it again.
            IsHurtboxDisabled = !Convert.ToBoolean(args.IntParam);
        }
    }

    /// <summary>
    /// Returns the total actually removed from both pools. Stamina absorbs first, and only the
    /// overflow, scaled by the passthrough argument times StaminaDamagePassthroughMultiplier,
    /// reaches willpower. Example: 30 damage with 20 stamina and multipliers at 1 removes 20
    /// stamina and 10 willpower, returning 30.
    /// </summary>
    public float DealDamage(float damage, bool isLethal, Entity attacker, bool forceDamage = false, float passthroughMultiplier = 1f)
    {
        if (!forceDamage && IsHurtboxDisabled) { return 0; }
        if (GodMode) { return 1; }
        // Damage is ignored once willpower is already at or below zero unless it is forced.
        if (!forceDamage && CurrentWillpower <= 0) { return 0; }
        float dealtDamage = 0;
        // Player gold blessing: on a 60% roll, up to half the damage is paid in coins; 30 damage
        // with 8 coins costs 8 coins and leaves 22 damage.
        if (playerRef != null && YagaGame.CurrentGame.Player.Charms.HasBlessing("blessing_witch_gold_health"))
        {
            if (MathHelpers.Chance01(0.6f))
            {
                float goldAmountLost = Mathf.Min(damage / 2, YagaGame.CurrentGame.Player.NrOfCoins);
                if (goldAmountLost > 0)
                {
                    damage -= goldAmountLost;
                    Globals.Instance.GameActions.ChangeGold(entity, -(int)goldAmountLost);
                }
            }
        }

        float damageThroughStamina = ChangeStamina(-damage);
        dealtDamage = -damageThroughStamina;

        // ChangeStamina returns the clamped change, so this difference is what stamina could not
        // absorb.
        float remainingDamage = damage - dealtDamage;

        if (remainingDamage > 0)
        {
            passthroughMultiplier = passthroughMultiplier * this[Stat.StaminaDamagePassthroughMultiplier];

            remainingDamage *= passthroughMultiplier;

            float damageTroughWillpower = ChangeWillpower(-remainingDamage, isLethal, attacker);
            dealtDamage += -damageTroughWillpower;
        }

        return dealtDamage;
    }

    /// <summary>
    /// Fills willpower first and spills the rest into stamina: healing 30 with 10 willpower missing
    /// restores 10 willpower and 20 stamina. Without force, a character at 0 willpower is not
    /// healed.
    /// </summary>
    public void HealUp(float amount, bool force = false)
    {
        if (!force)
        {
            if (CurrentWillpower <= 0) { return; }
        }

        var amountUsedToIncreaseWilpower = ChangeWillpower(amount);
        float remainingAmount = amount - amountUsedToIncreaseWilpower;

        if (remainingAmount > 0)
        {
            ChangeStamina(remainingAmount);
        }
    }

    /// <summary>
    /// The cost is scaled by StaminaCostMultiplier and must be covered by stamina alone; willpower
    /// is never spent here. The posted event carries the scaled amount.
    /// </summary>
    public bool TryUseStamina(float amount)
    {
        amount *= this[Stat.StaminaCostMultiplier];

        if (CurrentStamina < amount)
        {
            return false;
        }

        ChangeStamina(-amount);
        entity.PostSelfEvent(EventIdentifiers.StatStaminaUsedEvent, new QuantityEventArgs { Amount = amount });
        return true;
    }
    /// <summary>
    /// Takes the scaled cost without checking whether stamina covers it; the pool clamps at 0.
    /// </summary>
    public void UseStamina(float amount)
    {
        amount *= this[Stat.StaminaCostMultiplier];

        ChangeStamina(-amount);
    }

    /// <summary>
    /// Same willpower-then-stamina split as HealUp, but with no check for 0 willpower.
    /// </summary>
    public void RecoverWillpowerAndStamina(float amount)
    {
        var amountUsedToIncreaseWillpower = ChangeWillpower(amount);
        float remainingAmount = amount - amountUsedToIncreaseWillpower;

        ChangeStamina(remainingAmount);
    }

    public void RecoverStamina(float amount)
    {
        ChangeStamina(amount);
    }
    public void RecoverWillpower(float amount)
    {
        ChangeWillpower(amount);
    }

    /// <summary>
    /// The action type picks an extra multiplier: "Item" uses MagicItemCostMultiplier,
    /// "SecondaryAttack" uses SecondaryAttackCostMultiplier, and anything else uses 1. E.g. 10 for
    /// an item with LuckCostMultiplier 1 and MagicItemCostMultiplier 0.5 adds 5.
    /// </summary>
    public void IncreaseBadLuck(float amount, string IvanActionType = "Undefined")
    {
        float CostMultiplier = 1;
        if (IvanActionType == "Item")
        {
            CostMultiplier = this[Stat.MagicItemCostMultiplier];
        }
        else if (IvanActionType == "SecondaryAttack")
        {
            CostMultiplier = this[Stat.SecondaryAttackCostMultiplier];
        }

        amount *= this[Stat.LuckCostMultiplier] * CostMultiplier;

        ChangeBadLuck(amount);
    }
    public void DecreaseBadLuck(float amount)
    {
        ChangeBadLuck(-amount);
    }
    public void ClearBadLuck()
    {
        // Goes through ChangeBadLuck so the change event is still posted.
        ChangeBadLuck(-CurrentBadLuck);
    }
    /// <summary>
    /// Above 80% bad luck, XP gains grow by half: 20 XP at ratio 0.9 with multiplier 1 becomes 30.
    /// The total is clamped to MaxXP, so any excess is lost.
    /// </summary>
    public void AddXP(float amount)
    {
        amount *= this[Stat.XPGainMultiplier];
        if (BadLuckRatio > 0.8f)
        {
            amount *= 1.5f;
        }
        float newXP = CurrentXP + amount;
        CurrentXP = Mathf.Clamp(newXP, 0, this[Stat.MaxXP]);

        Globals.Instance.Events.PostPersistentEvent(EventIdentifiers.StatXPEvent);
    }

    public void ClearXP()
    {
        CurrentXP = 0;
        Globals.Instance.Events.PostPersistentEvent(EventIdentifiers.StatXPEvent);
    }

    /// <summary>
    /// Clamps to the range 0 to MaxBadLuck, posts the change event, then shows a hint only on an
    /// upward crossing of 50% or 75%. One large change crossing both thresholds shows both hints,
    /// and falling back below a threshold lets its hint show again.
    /// </summary>
    void ChangeBadLuck(float delta)
    {
        float oldBadLuckRatio = BadLuckRatio;
        float newBadLuck = CurrentBadLuck + delta;
        CurrentBadLuck = Mathf.Clamp(newBadLuck, 0, this[Stat.MaxBadLuck]);
        Globals.Instance.Events.PostPersistentEvent(EventIdentifiers.StatBadLuckEvent);

        if (BadLuckRatio >= 0.5f && oldBadLuckRatio < 0.5f)
        {
            YagaEventsHelper.ShowBadLuckHint("tutorial.bad_luck.threshold_medium", true, 5);
        }

        if (BadLuckRatio >= 0.75f && oldBadLuckRatio < 0.75f)
        {
            YagaEventsHelper.ShowBadLuckHint("tutorial.bad_luck.threshold_large", true, 3);
        }
    }


    /// <summary>
    /// Returns the real change after clamping. For the player, damage is cut to 30% while willpower
    /// is under 10%, and a hit that would kill from 15% or more leaves 1 instead. With max 50 and
    /// 10 willpower, a 40-point hit becomes -9 and leaves 1; the next hit lands at 2% and is scaled
    /// by 0.3. Between 10% and 15% neither rule applies.
    /// </summary>
    protected virtual float ChangeWillpower(float delta, bool isLethal = true, Entity attacker = null)
    {
        float oldHP = CurrentWillpower;
        if (playerRef != null && delta < 0)
        {
            if (WillpowerRatio < 0.1f)
            {
                delta *= 0.3f;
            }
            if (WillpowerRatio >= 0.15 && delta <= -CurrentWillpower)
            {
                delta = -CurrentWillpower + 1;
            }
        }

        CurrentWillpower += delta;
        CurrentWillpower = Mathf.Clamp(CurrentWillpower, 0, this[Stat.MaxWillpower]);
        // KillMe runs on every call that leaves willpower at 0, not only on the step that reaches
        // 0.
        if (CurrentWillpower <= 0)
        {
            KillMe(attacker);
        }

        return CurrentWillpower - oldHP;
    }

    /// <summary>
    /// Returns the clamped change, which callers use to find how much of a request stamina could
    /// not take.
    /// </summary>
    float ChangeStamina(float delta)
    {
        float oldStamina = CurrentStamina;

        CurrentStamina += delta;
        CurrentStamina = Mathf.Clamp(CurrentStamina, 0, this[Stat.MaxStamina]);

        return CurrentStamina - oldStamina;
    }

    public void ForceKillEnemy()
    {
        KillMe(null);
    }

    /// <summary>
    /// Empties both pools, notifies CharacterState if present, then posts the self death event
    /// followed by the global kill event, which also carries this entity.
    /// </summary>
    protected virtual void KillMe(Entity attacker)
    {
        CurrentWillpower = 0;
        CurrentStamina = 0;
        if (playerRef != null)
        {
            YagaEventsHelper.ShakeCamera(ShakeType.Medium);
        }

        CharacterState state = GetComponent<CharacterState>();
        if (state)
        {
            state.OnDeath();
        }

        // The death event is what the controller will use to know he's dead
        entity.PostSelfEvent(EventIdentifiers.StatDeathEvent, new EntityKilledEventArgs { Killer = attacker });
        // But there's also the global one, for all the achievements
        Globals.Instance.Events.PostPersistentEvent(EventIdentifiers.StatEnemyKilledEvent, new EntityKilledEventArgs { Entity = this.entity, Killer = attacker });
    }

}
}

namespace yaga.code.game.behaviours
{
/// <summary>
/// Opens once, on the first kill event whose defender health is 0 or less, dropping loot and
/// showing its opened state.
/// </summary>
class Chest : YagaBehaviour
{
    GameObject openedChestVFX;
    public LootDropConfig loot_config;
    bool open;

    public override void GetReferences()
    {
        base.GetReferences();
        open = false;
        // Needs a child named opened_chest_vfx, which stays hidden until the chest opens.
        openedChestVFX = transform.Find("opened_chest_vfx").gameObject;
        openedChestVFX.SetActive(false);
    }

    protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
    {
        base.OnSelfEvent(eventId, eventArgs);
        if (eventId == EventIdentifiers.StatKilledEvent)
        {
            if (open == false)
            {
                HitResultsEventArgs hitResultsEventArgs = eventArgs as HitResultsEventArgs;
                // Hits that leave health above 0 are ignored, so only the finishing blow opens the
                // chest.
                if (hitResultsEventArgs.DefenderHealth > 0)
                {
                    return;
                }
                if (loot_config != null)
                {
                    loot_config.DropItems(transform.position);
                }

                entity.PostSelfEvent(EventIdentifiers.AnimationQueueAddEvent,
                    new AnimationChangingEventArgs
                    {
                        AnimationName = "open",
                        Loop = false,
                        TimeScale = 1f
                    });
                // Set as part of opening so that any later kill event is ignored.
                open = true;

                ChangeLayerToDefault();
                EnableOpenedChestVFX();
            }
        }
    }

    void ChangeSortingLayerToGround()
    {
        MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
        meshRenderer.sortingLayerName = "GroundFX";
        meshRenderer.sortingOrder = 0;
    }

    void EnableOpenedChestVFX()
    {
        openedChestVFX.SetActive(true);
    }

    void ChangeLayerToDefault()
    {
        int layerDefault = LayerMask.NameToLayer("Default");
        this.gameObject.layer = layerDefault;
    }

    /// <summary>
    /// Editor context-menu helper that drops the loot at the chest without opening it.
    /// </summary>
    [ContextMenu("Test Drop")]
    void TestDrop()
    {
        loot_config.DropItems(transform.position);
    }
}
}

namespace yaga.code.game.behaviours
{
	/// <summary>
	/// On the first "Peak" event of the "fart" animation, fills the enclosing room with stench
	/// effects and, through Update, gives the first player the RoomEffect buff once.
	/// </summary>
	public class ChortBehaviour : YagaBehaviour
	{
		public Buff RoomEffect;
		
		public GameObject StenchVFX;

		public int WidthStenchVFXCount = 3;
		public int HeightStenchVFXCount = 2;
		
		private float LeftMargin;
		private float RightMargin;
		private float TopMargin;
		private float BottomMargin;

		private bool effectApplied;
		private Transform IvanTransform;
		private BuffHolder IvanBH;

		private YagaRoom currentRoom;
		private bool stenchStarted;
		
		/// <summary>
		/// Waits until the animation handler has found both a room and the player; effectApplied
		/// stops the buff from being added every frame. If no room was found, no buff is added.
		/// </summary>
		void Update()
		{
			if (currentRoom)
			{
				if (IvanTransform)
				{
					if (!effectApplied)
					{
						effectApplied = true;
						IvanBH.AddBuff(RoomEffect);
					}
				}
			}
		}

		/// <summary>
		/// Walks up the parent chain and returns the nearest ancestor with a YagaRoom, or null once
		/// the root is passed.
		/// </summary>
		YagaRoom GetCurrentRoom()
		{
			for (Transform t = transform.parent; t != null; t = t.parent)
			{
				var room = t.GetComponent<YagaRoom>();
				if (room)
				{
					return room;
				}
			}

			return null;
		}

		protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
		{
			base.OnSelfEvent(eventId, eventArgs);

			if (eventId != EventIdentifiers.AnimationStringEvent)
			{
				return;
			}

			var animArgs = eventArgs as AnimationEventArgs;

			if (animArgs.AnimationName != "fart" ||
				 animArgs.AnimationEvent != "Peak" ||
				 stenchStarted)
			{
				return;
			}

			// Set before any other work, so later peaks, even from a repeated animation, are
			// ignored.
			stenchStarted = true;
			currentRoom = GetCurrentRoom();

			if (currentRoom)
			{
				// Room edges are taken from its centre position and Size.
				LeftMargin =  currentRoom.transform.position.x - currentRoom.Size.x / 2;
				RightMargin =  currentRoom.transform.position.x + currentRoom.Size.x / 2;
				TopMargin =  currentRoom.transform.position.y + currentRoom.Size.y / 2;
				BottomMargin =  currentRoom.transform.position.y - currentRoom.Size.y / 2;
	
				AddRoomVFX();
			}

			// Always targets the first player in the game state.
			IvanTransform = Globals.Instance.CurentGameState.Players[0].transform;
			IvanBH = Globals.Instance.CurentGameState.Players[0].GetComponent<BuffHolder>();

		}
		
		/// <summary>
		/// Splits the room into a WidthStenchVFXCount by HeightStenchVFXCount grid and spawns one
		/// effect per cell centre, plus up to 1.5 units of random offset on each axis. Example:
		/// width 12 with 3 columns gives spacing 4 and centres at left + 2, 6 and 10.
		/// </summary>
		void AddRoomVFX()
		{
			float stenchVFXHorizontalSpacing = currentRoom.Size.x / WidthStenchVFXCount;
			float stenchVFXVerticalSpacing = currentRoom.Size.y / HeightStenchVFXCount;
			for(int i=0; i<WidthStenchVFXCount; i++)
			{
				for(int j=0; j<HeightStenchVFXCount; j++)
				{
					GameObject stench = StenchVFX.Spawn();
    
					// Add some randomness
					float randomOffsetX = Random.Range(-1.5f, 1.5f);
					float randomOffsetY = Random.Range(-1.5f, 1.5f);
    
					stench.transform.position = new Vector2(
						LeftMargin + (stenchVFXHorizontalSpacing/2) + (i * stenchVFXHorizontalSpacing) + randomOffsetX,
						BottomMargin + (stenchVFXVerticalSpacing/2) + (j * stenchVFXVerticalSpacing) + randomOffsetY
					);
				}
			}
		}
	}
}

namespace yaga.code.game.behaviours
{
/// <summary>
/// Each time an "idle" cycle completes, picks a new playback speed and jumps to a random spot
/// within 1.5 units of its starting point, so the cloud shimmers without drifting.
/// </summary>
public class ChortStenchVFXBehaviour : YagaBehaviour
{
    public Spine.Unity.SkeletonAnimation skelAnim;
    public float MinTimeScale = 0.8f;
    public float MaxTimeScale = 1.2f;
    private Vector2 initialPos;

    void Start()
    {
        skelAnim.timeScale = Random.Range(MinTimeScale, MaxTimeScale);
        // The position held at Start becomes the anchor that all later jitter is measured from.
        initialPos = transform.position;
    }

    protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
    {
        base.OnSelfEvent(eventId, eventArgs);

        if (eventId != EventIdentifiers.AnimationStringEvent)
        {
            return;
        }
        AnimationEventArgs animArgs = eventArgs as AnimationEventArgs;

        if (animArgs.AnimationName != "idle" ||
           animArgs.AnimationEvent != "Complete")
        {
            return;
        }

        skelAnim.timeScale = Random.Range(MinTimeScale, MaxTimeScale);
        
        float randomOffsetX = Random.Range(-1.5f, 1.5f);
        float randomOffsetY = Random.Range(-1.5f, 1.5f);
        transform.position = new Vector2(initialPos.x + randomOffsetX, initialPos.y + randomOffsetY);
    }
}
}

namespace yaga.code.game.behaviours
{
/// <summary>
/// Plays its FMOD sound and awards the church bell achievement on each kill event this entity
/// receives.
/// </summary>
public class ChurchBellBehaviour : YagaBehaviour
{
    [FMODUnity.EventRef]
    public string BellSoundSoundID;

    protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
    {
        base.OnSelfEvent(eventId, eventArgs);
        if (eventId == EventIdentifiers.StatKilledEvent)
        {
            YagaAudioHelper.TryPlaySoundWithID(BellSoundSoundID, gameObject, true, true);
            
            // Exploration achievement
            YagaGame.CurrentGame.Achievements.AwardAchievement("achievement.church_bell");
        }
    }
}
}

namespace yaga.code.game.behaviours
{
/// <summary>
/// Makes a circular trigger and turns enter and exit contacts with objects tagged CollisionTag into
/// sensor events.
/// </summary>
class ColliderSensor : YagaBehaviour
{
    public float Radius;
    public string CollisionTag = "Player";

    [Header("Entity on which to call SelfEvent")]
    [Tooltip("If left unassigned the component will trigger a persistent global event")]
    public Entity Owner;
    [Tooltip("Collider is relative to this object if specified")]
    public Transform TransformOffset;

    public override void GetReferences()
    {
        base.GetReferences();

        // Reuses an existing CircleCollider2D or adds one, then forces it to be a trigger with the
        // Radius size.
        CircleCollider2D circleCollider = gameObject.GetComponent<CircleCollider2D>();
        if (circleCollider == null)
        {
            circleCollider = gameObject.AddComponent<CircleCollider2D>();
        }

        circleCollider.isTrigger = true;
        circleCollider.radius = Radius;
        // With TransformOffset set, the collider is shifted by the world-space difference between
        // that transform and this one, taken once here.
        circleCollider.offset = TransformOffset != null
            ? TransformOffset.transform.position - transform.position
            : Vector3.zero;

        // Objects with a GreetingMessage use the global greeting bubble radius instead of Radius.
        if (gameObject.GetComponent<GreetingMessage>() != null && Globals.Instance != null)
        {
            circleCollider.radius = Globals.Instance.GameFeelTweakables.GreetingBubbleRadius;
        }
    }

    /// <summary>
    /// Changes the radius at runtime; it relies on the collider that GetReferences ensured.
    /// </summary>
    public void UpdateColliderRadius(float radius)
    {
        CircleCollider2D circleCollider = gameObject.GetComponent<CircleCollider2D>();
        circleCollider.radius = radius;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag != CollisionTag)
        {
            return;
        }

        ThrowEvent(EventIdentifiers.EnterSensorEvent, CreateEventArgs(other));
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag != CollisionTag)
        {
            return;
        }

        ThrowEvent(EventIdentifiers.ExitSensorEvent, CreateEventArgs(other));
    }

    void ThrowEvent(uint eventId, SensorEventArgs eventArgs)
    {
        if(Owner == null)
        {
            entity.PostSelfEvent(eventId, eventArgs);
        }
        else
        {
            Owner.PostSelfEvent(eventId, eventArgs);
        }
    }

    /// <summary>
    /// Tag and EntityId describe the sensor's own entity and OtherEntityId the entity that entered
    /// or left, which needs an Entity component on the other collider.
    /// </summary>
    SensorEventArgs CreateEventArgs(Collider2D other)
    {
        Entity e = other.GetComponent<Entity>();
        return new SensorEventArgs()
        {
            Tag = entity.Tags,
            EntityId = entity.Id,
            OtherEntityId = e.Id
        };
    }
}
}

namespace yaga.code.game.behaviours
{
    /// <summary>
    /// Raise and Lower switch blocking on and off together with every CombatBlockerVisuals under
    /// it, and do nothing while the object is inactive in the hierarchy.
    /// </summary>
    [RequireComponent(typeof(Collider2D))]
    public class CombatBlocker : YagaBehaviour
    {
        Collider2D myCollider;
        CombatBlockerVisuals[] childVisuals;

        public override void GetReferences()
        {
            base.GetReferences();
            myCollider = GetComponent<Collider2D>();
            // Child visuals are collected once here, so ones added later are not moved by Raise or
            // Lower.
            childVisuals = GetComponentsInChildren<CombatBlockerVisuals>();
        }

        [ContextMenu("Raise")]
        public void Raise()
        {
            if(!this.gameObject.activeInHierarchy)
            {
                return;
            }
            if (myCollider)
            {
                myCollider.enabled = true;
            }

            foreach (CombatBlockerVisuals visual in childVisuals)
            {
                visual.Raise(0f);
            }
        }

        [ContextMenu("Lower")]
        public void Lower()
        {
            if (!this.gameObject.activeInHierarchy)
            {
                return;
            }
            if (myCollider)
            {
                myCollider.enabled = false;
            }
            foreach (CombatBlockerVisuals visual in childVisuals)
            {
                visual.Lower(0f);
            }
        }
    }
}
