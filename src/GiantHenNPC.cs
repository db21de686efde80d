/*
 * Turns a sitting giant hen from a passive NPC into a boss the first time it is hit, and drives
 * its quest movement. On that first hit it raises the attacker's "aggressive" reputation, angers
 * any GiantHenGuardian in the scene, disables this component, enables pathfinding, starts the
 * optional CombatEncounter and shows the boss health bar. MoveOutOfTheWay drops a golden egg the
 * first time, tracked by a world flag, and a gold bag after that. It then sends the sibling
 * GiantHen to HenDestination with the collider off. GiantHen calls ReachedTarget on arrival, which
 * completes the guardian's quest and turns the collider back on.
 */
using yaga.code.engine;
using yaga.code.game.behaviours.dialogue.actors;
using yaga.code.game.combat;
using yaga.code.game.utils;
using UnityEngine;

public class GiantHenNPC : YagaBehaviour
{
    public CombatEncounter CombatEncounter;
    public GameObject HenDestination;

    GiantHenGuardian Guardian;
    yaga.code.game.behaviours.GiantHen giantHen;
    /// <summary>
    /// Latch that lets the rage sequence run only once; GetReferences resets it to false.
    /// </summary>
    bool isInRage;
    
    public override void GetReferences()
    {
        base.GetReferences();
        isInRage = false;
        giantHen = GetComponent<yaga.code.game.behaviours.GiantHen>();
    }

    protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
    {
        base.OnSelfEvent(eventId, eventArgs);

        // Only hit events lead to rage, and the hit's attacker is the one charged with the
        // reputation change.
        if(eventId == Entity.EventHit)
        {
            HitResultsEventArgs hitResults = eventArgs as HitResultsEventArgs;
            TryEnableChickenRage(hitResults.Attacker);
        }
    }

    void TryEnableChickenRage(Entity attacker)
    {
        if (isInRage)
            return;


        // Set before any other step, so another hit during or after this sequence returns at once.
        isInRage = true;
        Globals.Instance.GameActions.ChangeReputation(attacker, "aggressive", 1);

        // The guardian is looked up in the scene; if there is none, the guardian steps are
        // skipped.
        Guardian = FindObjectOfType<GiantHenGuardian>();
        if(Guardian)
        {
            Guardian.GetMad();
        }
        // Once this component is disabled, GiantHen no longer calls ReachedTarget, because it
        // checks henNPC.enabled first.
        DisableNPC();
        GetComponent<yaga.code.game.behaviours.PathfinderBehaviour>().enabled = true;


        if (CombatEncounter != null)
        {
            //Execute combat Encounter
            CombatEncounter.StartCombat();
        }

        Globals.Instance.Events.PostPersistentEvent(Game.Events.ShowBossHealthBar, new ShowBossHealthBarEventArgs
        {
            CharStats = GetComponent<yaga.code.game.behaviours.CharacterStats>()
        });
    }

    void DisableNPC()
    {
        this.enabled = false;
    }

    public void ReachedTarget()
    {
        // Guardian is only cached if rage already happened, so it may need looking up here.
        if(!Guardian)
            Guardian = FindObjectOfType<GiantHenGuardian>();
        if(Guardian)
        {
            Guardian.QuestComplete();
        }
        EnableCollider(true);

    }

    public void MoveOutOfTheWay()
    {
        GetComponent<yaga.code.game.behaviours.PathfinderBehaviour>().enabled = true;
        // The flag makes the golden egg drop once per world; every later call drops a gold bag
        // instead.
        if (!YagaGame.CurrentGame.WorldFlags.HasFlag("golden_egg_dropped"))
        {
            Globals.Instance.GameActions.SpawnItem("objective_golden_egg", transform.position, "drop");
            YagaGame.CurrentGame.WorldFlags.InitializeFlag("golden_egg_dropped", "true");
        }
        else
        {
            Globals.Instance.GameActions.SpawnItem("item_gold_bag", transform.position, "drop");
        }

        giantHen.RemoveRoadBlocker();
        giantHen.GoToLocation(HenDestination.transform.position);
        // The collider stays off while the hen walks, and ReachedTarget turns it back on at the
        // destination.
        EnableCollider(false);
    }

    void EnableCollider(bool enabled)
    {
        Collider2D _collider = GetComponent<Collider2D>();
        _collider.enabled = enabled;
    }
}
