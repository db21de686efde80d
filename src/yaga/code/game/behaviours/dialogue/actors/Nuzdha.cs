/*
 * Runs an entity that stays hidden until the player enters its trigger, then plays appear and
 * idles. A Trigger from dialogue picks a loot config: with one, the trade succeeds and it leaves
 * tapping the rock; without one, it leaves angry. OnUpdate treats any health change before a trade
 * as a hit. When the death animation starts, it enables the dead-stone collider and either changes
 * the player's aggressive reputation or drops the chosen loot.
 */
using PixelCrushers.DialogueSystem;
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.animation;
using yaga.code.game.utils;


namespace yaga.code.game.behaviours.dialogue.actors {
  class Nuzdha : YagaBehaviour, ITriggeredActor {
    public Entity NuzdhaEntity;
    public GameObject DialogueEncounter;
    public PolygonCollider2D DeadStoneCollider;
    public float BadLuckIncrease = 250.0f;
    public int AggressiveReputationIncrease = 1;
    public LootDropConfig DropLoot;
    public LootDropConfig ExtraDropLoot;
    public Vector2 DropOffset;

    private bool gooseIsHidden = true;
    private LootDropConfig currentDropLootConfig;
    private bool tradeSuccessful;
    private bool ivanIsAggresive;
    private CharacterStats charStats;
    private float startingHPRatio;
    private bool barrelCracked;

    protected override void OnGlobalsLoaded() {
      base.GetReferences();
      charStats = NuzdhaEntity.GetComponent<CharacterStats>();
      // The starting ratio is the reference for all later checks: any difference from it counts as
      // a hit, and half of it is the crack threshold.
      startingHPRatio = charStats.HealthRatio;
      NuzdhaEntity.RegisterForEvents(OnSelfEvent);
      DeadStoneCollider.enabled = false;

    }
    
    public override void OnUpdate() {
      // ivanIsAggresive makes this block run only once, and bad luck is added only if the entity
      // had already appeared.
      if (WasHitWithoutDialogue() && !ivanIsAggresive) {
        ivanIsAggresive = true;
        DialogueEncounter.SetActive(false);
        if (!gooseIsHidden) {
          YagaEventsHelper.ChangeAnimation(NuzdhaEntity, "leave_angry", false);
          var pl = Globals.Instance.CurentGameState.GetPlayer(0).Entity;
          if (pl != null) {
            var stats = pl.GetComponent<CharacterStats>();
            if (stats != null) {
              stats.IncreaseBadLuck(BadLuckIncrease);
            }
          }
        }
        GetComponent<Collider2D>().enabled = false;
      }

      // Example: with a starting ratio of 1.0, the rock cracks at 0.5 or below, and only once.
      if (WasHitWithoutDialogue() && !barrelCracked && (charStats.HealthRatio <= startingHPRatio / 2.0f)) {
        barrelCracked = true;
        YagaEventsHelper.ChangeAnimation(NuzdhaEntity, "cracked_rock", false);
      }
    }


    private void OnTriggerEnter2D(Collider2D other) {
      if (other.tag == "Player" && gooseIsHidden) {
        gooseIsHidden = false;
        YagaEventsHelper.ChangeAnimation(NuzdhaEntity, "appear", false);
      }
    }

    protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs) {
      base.OnSelfEvent(eventId, eventArgs);
      switch (eventId) {
        case YagaEvents.AnimationEvent: {
          var animData = eventArgs as AnimationEventArgs;
          // The appear animation is followed by idle. When leave_angry finishes, the entity is
          // marked hidden again, so a later player entry replays appear.
          if (animData.AnimationName == "appear" && animData.AnimationEvent == "Complete") {
            YagaEventsHelper.ChangeAnimation(NuzdhaEntity, "idle", true);
          }

          if (animData.AnimationName == "leave_angry" && animData.AnimationEvent == "Complete") {
            gooseIsHidden = true;
          }
          if (animData.AnimationName == "death" && animData.AnimationEvent == "Start") {
            DeadStoneCollider.enabled = true;
            if (!tradeSuccessful) {
              Globals.Instance.GameActions.ChangeReputation(Globals.Instance.CurentGameState.GetPlayer(0).Entity, "aggressive", AggressiveReputationIncrease);
            } else {
              Vector3 initialPosition = NuzdhaEntity.transform.position;
              currentDropLootConfig.DropItems(initialPosition + (Vector3) DropOffset);
            }
          }
          break;
        }
        default:
          break;
      }
    }

    private bool WasHitWithoutDialogue() {
      // Once a trade succeeds this stays false, so later damage triggers neither the aggression
      // nor the crack.
      return startingHPRatio != charStats.HealthRatio && !tradeSuccessful;
    }

    public void Trigger(params string[] parameters) {
      // The checks run in order with Contains, so if the parameter matches several keywords the
      // last match wins; no_drop clears any chosen config.
      if (parameters[0].Contains("small_drop")) {
        currentDropLootConfig = DropLoot;
      }
      
      if (parameters[0].Contains("large_drop")) {
        currentDropLootConfig = ExtraDropLoot;
      }
      
      if (parameters[0].Contains("no_drop")) {
        currentDropLootConfig = null;
      }

      // Without a config the entity leaves angry and counts as hidden again; in both cases the
      // dialogue and this object's collider are switched off.
      if (currentDropLootConfig) {
        tradeSuccessful = true;
        charStats.CurrentWillpower = 1f;
        charStats.CurrentStamina = 0f;
        YagaEventsHelper.ChangeAnimation(NuzdhaEntity, "leave_tap_rock", false);
      } else {
        YagaEventsHelper.ChangeAnimation(NuzdhaEntity, "leave_angry", false);
        gooseIsHidden = true;
      }
      DialogueEncounter.SetActive(false);
      GetComponent<Collider2D>().enabled = false;

    }

  }
}
