/*
 * Shows a skin chosen from the kopeks donated so far, which are kept in the "priest" quest flag
 * "kopeks". Coin changes add to that total and can award an achievement.
 */
using PixelCrushers.DialogueSystem;
using Spine.Unity;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.enums;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours.dialogue.actors {
  class Priest : PersonalCharmsVendor {

    /// <summary>
    /// Each tier holds a donation threshold in kopeks and the skeleton skin shown once that
    /// threshold is reached.
    /// </summary>
    [System.Serializable]
    public class UpgradeTier {
      public int Kopeks;
      public string Skin;
    }

    public int[] Donations;
    public UpgradeTier[] UpgradeTiers;

    protected override CurrencyType GetVendorCurrency() {
      return CurrencyType.Kopeks;
    }

    void Start() {
      var kopeksDonations = 0;

      if (YagaGame.CurrentGame != null) {
        var kopeks = YagaGame.CurrentGame.Narrative.GetQuestFlag("priest", "kopeks");
        kopeks = (kopeks != null) ? kopeks : "0";
        kopeksDonations = int.Parse(kopeks);
      }

      var skeleton = GetComponentInChildren<SkeletonAnimation>(true);
      var tierIndex = -1;

      // tierIndex ends one below the number of thresholds met. For example, with ascending
      // thresholds 0, 100 and 500 and 150 kopeks donated, two thresholds are met and tier 1's skin
      // is used.
      foreach (var tier in UpgradeTiers) {
        if (kopeksDonations >= tier.Kopeks) {
          tierIndex++;
        }
      }
      YagaDebug.Log(tierIndex);
      skeleton.skeleton.SetSkin(UpgradeTiers[tierIndex].Skin);
      YagaGame.CurrentGame.Narrative.SetQuestFlag("priest", "tierIndex", tierIndex.ToString());
    }

    protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs) {
      base.OnSelfEvent(eventId, eventArgs);
      switch (eventId) {
        case YagaEvents.CoinsChanged: {
            var data = eventArgs as CoinsChangedEventArgs;
            YagaGame.CurrentGame.Narrative.IncrementQuestFlag("priest", "kopeks", data.CoinsDelta);
            int kopeks = YagaGame.CurrentGame.Narrative.GetQuestFlagAsInt("priest", "kopeks");
            // The achievement needs a total strictly above the last tier's threshold; the skin
            // itself is chosen only in Start.
            if (UpgradeTiers.Length > 0 && kopeks > UpgradeTiers[UpgradeTiers.Length - 1].Kopeks) {
              YagaGame.CurrentGame.Achievements.AwardAchievement("achievement.rich_priest");
            }
            break;
          }
      }
    }
  }
}
