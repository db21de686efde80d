/*
 * Shows a scrolling text log of attack results on a debug canvas that starts hidden and is toggled
 * with V. Each frame it passes three attack events (hit, miss, gold damage) to the event bus's
 * ProcessPersistentEvents under one fixed key, using callbacks cached in Start. Each callback
 * returns early while the canvas is hidden, so nothing is logged while the panel is closed. The
 * callbacks share currentLines: once MaxLines entries are shown, the text is wiped and the count
 * starts again.
 */
using TMPro;
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.utils;

public class DebugAttackStats : MonoBehaviour
{
    // assigned
     public TextMeshProUGUI AttackStatsText;

    /// <summary>
    /// Key under which this component's persistent events are processed on the bus.
    /// </summary>
    private const string UniqueName = "attacks_debugger";
    private Canvas DebugCanvas;
    /// <summary>
    /// Entries kept before the log is wiped. With 5, the sixth entry clears the first five and
    /// becomes the only line.
    /// </summary>
    public int MaxLines = 5;
    private int currentLines = 0;

    // cached event callbacks
    private YagaBusSystem.FrameEventCallback UpdateAttackInfo_cb;
    private YagaBusSystem.FrameEventCallback UpdateAttackMissInfo_cb;
    private YagaBusSystem.FrameEventCallback UpdateGoldDamageInfo_cb;

    void Start()
    {
        DebugCanvas = this.transform.GetComponent<Canvas>();
        DebugCanvas.enabled = false;

        // A method group turns into a new delegate each time it is converted, so storing these
        // once avoids three delegate allocations per frame in Update.
        UpdateAttackInfo_cb = UpdateAttackInfo;
        UpdateAttackMissInfo_cb = UpdateAttackMissInfo;
        UpdateGoldDamageInfo_cb = UpdateGoldDamageInfo;
    }

    void Update()
    {
        // use V to show the canvas
        if (Input.GetKeyUp(KeyCode.V))
        {
            ShowHideCanvas();
        }

        Globals.Instance.Events.ProcessPersistentEvents(Event.IVAN_ATTACK, UniqueName, UpdateAttackInfo_cb);
        Globals.Instance.Events.ProcessPersistentEvents(Event.IVAN_ATTACK_MISS, UniqueName, UpdateAttackMissInfo_cb);
        Globals.Instance.Events.ProcessPersistentEvents(Event.IVAN_ATTACK_GOLD, UniqueName, UpdateGoldDamageInfo_cb);
    }

    private void ShowHideCanvas()
    {
        DebugCanvas.enabled = !DebugCanvas.enabled;
    
        // The text is reset to the header on every toggle, whether the canvas is being shown or
        // hidden.
        this.AttackStatsText.text = "DAMAGE\n";
    }

    private void UpdateAttackMissInfo(YagaEventArgs args)
    {
        if (!DebugCanvas.enabled)
        {
            return;
        }

        // The wipe also removes the "DAMAGE" header set in ShowHideCanvas.
        if (currentLines >= MaxLines)
        {
            this.AttackStatsText.text = string.Empty;
            currentLines = 0;
        }
        currentLines++;
        this.AttackStatsText.text += "Ivan missed\n";
    }

    private void UpdateGoldDamageInfo(YagaEventArgs args)
    {
        if (!DebugCanvas.enabled)
        {
            return;
        }

        // Assumes the gold event always carries GoldBonusDamageEventArgs; the 'as' cast yields
        // null for any other type.
        var goldBonus = args as GoldBonusDamageEventArgs;

        if (currentLines >= MaxLines)
        {
            this.AttackStatsText.text = string.Empty;
            currentLines = 0;
        }
        currentLines++;
        this.AttackStatsText.text += "Ivan gold damage " + goldBonus.GoldDamage + "\n";
    }

    private void UpdateAttackInfo(YagaEventArgs args)
    {
        if (!DebugCanvas.enabled)
        {
            return;
        }

        var hitResults = args as HitResultsEventArgs;

        if (currentLines >= MaxLines)
        {
            this.AttackStatsText.text = string.Empty;
            currentLines = 0;
        }

        currentLines++;

        // A missing attacker or defender is shown with a placeholder name.
        string attackerName = hitResults.Attacker == null ? "Unknown Attacker" : hitResults.Attacker.EntityName;
        string defenderName = hitResults.Defender == null ? "Unknown Defender" : hitResults.Defender.EntityName;

        // Critical hits get a suffix after the damage number; normal hits get nothing.
        string critDmg = hitResults.IsCritical ? " Critical Damage " : string.Empty;

        this.AttackStatsText.text += attackerName + " attacks " + defenderName + " - Damage: " + hitResults.DamageGiven + critDmg + "\n";
    }
}
