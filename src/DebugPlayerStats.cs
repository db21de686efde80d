/*
 * Shows a debug panel of player 0's active buffs and stat values, toggled with B. The panel starts
 * hidden. The text is rebuilt only at the moment of each toggle, so it is a snapshot and does not
 * update live. UpdateDebugInfo stops early, leaving the existing text as it is, when
 * Globals.Instance or the player is missing. When the BuffHolder is missing it stops after
 * clearing the buff text, so the stats text is left as it was.
 */
using TMPro;
using UnityEngine;
using yaga.code.game.behaviours;
using yaga.code.game.utils;
using yaga.code.game.buffs;

public class DebugPlayerStats : MonoBehaviour
{
    // set in the inspector
    public TextMeshProUGUI BuffsTextToUpdate;
    public TextMeshProUGUI StatsTextToUpdate;

    private const string UniqueName = "player_stats_debugger";
    private Canvas DebugCanvas;


    void Start()
    {
        DebugCanvas = this.transform.GetComponent<Canvas>();
        DebugCanvas.enabled = false;
    }

    void Update()
    {
        // use B to show the canvas
        if (Input.GetKeyUp(KeyCode.B))
        {
            ShowHideCanvas();
            // Runs on both show and hide, so the text is rebuilt even when the panel is closing.
            this.UpdateDebugInfo();
        }
    }

    private void ShowHideCanvas()
    {
        DebugCanvas.enabled = !DebugCanvas.enabled;
    }

    private void UpdateDebugInfo()
    {
        if (Globals.Instance == null)
        {
            return;
        }

        var player = Globals.Instance.CurentGameState.GetPlayer(0);

        if (player == null)
        {
            return;
        }

        // The buff text is cleared before the BuffHolder check, so a player without one gets an
        // empty buff list while StatsTextToUpdate keeps its old contents.
        BuffsTextToUpdate.text = string.Empty;

        BuffHolder buffHolder = player.GetComponent<BuffHolder>();

        if(buffHolder == null)
        {
            return;
        }

        // Lists one buff name per line, using the buffObject's name.
        foreach(var recordKVP in buffHolder.GetActiveBuffs())
        {
            BuffsTextToUpdate.text += recordKVP.buffObject.name + "\n";
        }

        StatsTextToUpdate.text = string.Empty;

        // No null check here: the player is assumed to have CharacterStats once a BuffHolder was
        // found.
        var playerStats = player.GetComponent<CharacterStats>();

        StatsTextToUpdate.text += "Body " + playerStats.DebugBody + "\n";
        StatsTextToUpdate.text += "Mind " + playerStats.DebugMind + "\n";
        StatsTextToUpdate.text += "Fate " + playerStats.DebugFate + "\n";
        StatsTextToUpdate.text += "Max HP " + playerStats.DebugMaxHP + "\n";
        StatsTextToUpdate.text += "Max Stamina " + playerStats.DebugMaxStamina + "\n";
        StatsTextToUpdate.text += "Max Luck " + playerStats.DebugMaxLuck + "\n";
        StatsTextToUpdate.text += "Recovering Rate " + playerStats.DebugStaminaRecoveringRate + "\n";
        StatsTextToUpdate.text += "Damage " + playerStats.DebugBaseDamage + "\n";
        StatsTextToUpdate.text += "Speed " + playerStats.DebugSpeed + "\n";
        StatsTextToUpdate.text += "Resistance " + playerStats.DebugResistance + "\n";
        StatsTextToUpdate.text += "Weight " + playerStats.DebugWeight + "\n";
        StatsTextToUpdate.text += "AttackSpeed " + playerStats.DebugAttackSpeed + "\n";
        StatsTextToUpdate.text += "CriticalChance " + playerStats.DebugCriticalChance + "\n";
        StatsTextToUpdate.text += "BuyPriceMultiplier " + playerStats.DebugBuyPriceMultiplier + "\n";
        StatsTextToUpdate.text += "SellPriceMultiplier " + playerStats.DebugSellPriceMultiplier + "\n";
    }
}
