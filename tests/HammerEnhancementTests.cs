using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat.damagers;
using yaga.code.game.user_data.data;
using yaga.code.game.utils;
using Object = UnityEngine.Object;

/// <summary>
/// The demo kit's enhancements, each forged onto the equipped hammer: its extension at work on the
/// hammer thrown east (`Ranged`) at vodyanoys that hold still, and called back (`Ranged` again).
/// </summary>
public class HammerEnhancementTests : HostedGame
{
    public HammerEnhancementTests() => Play();

    /// <summary>
    /// The hammer with the enhancement in hand, aimed east, and a vodyanoy at each offset from the player.
    /// </summary>
    static Entity[] Arm(string enhancement, params Vector3[] offsets)
    {
        YagaGame.CurrentGame.Player.Inventory.AddWeapon(Player, new WeaponData("hammer", "ore_none", new List<string> { enhancement }), true);
        var prefab = Resources.Load<GameObject>("combat/vodyanoy");
        Entity[] enemies = offsets.Select(o => Object.Instantiate(prefab, Player.transform.position + o, Quaternion.identity).GetComponent<Entity>()).ToArray();
        EngineLoop.Frames(2);
        foreach (Entity enemy in enemies) enemy.GetComponent<CharacterState>().DisableAIComponents();
        Input.mousePosition = Globals.Instance.InGameCamera.WorldToScreenPoint(Player.transform.position + Vector3.right);
        return enemies;
    }

    /// <summary>
    /// Throws the hammer and runs until it has flown past the given distance east of the player.
    /// </summary>
    static DMG_FlyingHammer Throw(float until = 0f)
    {
        float start = Player.transform.position.x;
        DMG_FlyingHammer hammer = null;
        CombatTests.Tap("Ranged");
        Assert.True(EngineLoop.FramesUntil(() => (hammer = Object.FindObjectOfType<DMG_FlyingHammer>()) != null && hammer.transform.position.x > start + until, 60));
        return hammer;
    }

    /// <summary>
    /// A plain hammer strikes on its way out and on its way back; the bouncing head's strikes the
    /// vodyanoy, bounces back off it and flies at it again, three blows before it carries on.
    /// </summary>
    [Fact]
    public void TheBouncingHeadsHammerStrikesTheFirstFoeThreeTimes()
    {
        Entity vodyanoy = Arm("enhancement_hammer_bouncer", new Vector3(3, 0, 0))[0];
        float health = Health(vodyanoy);
        DMG_FlyingHammer hammer = Throw();
        Assert.True(EngineLoop.FramesUntil(() => Health(vodyanoy) < health, 60));
        float blow = health - Health(vodyanoy);
        Assert.True(EngineLoop.FramesUntil(() => !hammer, 300));
        Assert.Equal(health - 3 * blow, Health(vodyanoy));
    }

    /// <summary>
    /// From the vodyanoy in its path the chain's hammer flies on to the one north of it.
    /// </summary>
    [Fact]
    public void TheChainsHammerFliesOnFromTheFirstFoeToAnother()
    {
        Entity[] vodyanoys = Arm("enhancement_hammer_chain", new Vector3(3, 0, 0), new Vector3(3, 3, 0));
        float health = Health(vodyanoys[1]);
        Throw();
        Assert.True(EngineLoop.FramesUntil(() => Health(vodyanoys[1]) < health, 60));
        Assert.True(Health(vodyanoys[0]) < health);
    }

    /// <summary>
    /// Thrown at the nearer vodyanoy and past it, then called back, the hammer flies first at the
    /// vodyanoy nearest to it, which stands off its way out and back.
    /// </summary>
    [Fact]
    public void CalledBackTheSeekingHeadsHammerStrikesTheFoeNearestToIt()
    {
        Entity vodyanoy = Arm("enhancement_hammer_attack_nearest", new Vector3(2, 0, 0), new Vector3(5, -1.5f, 0))[1];
        float health = Health(vodyanoy);
        Throw(4.5f);
        Assert.Equal(health, Health(vodyanoy));
        CombatTests.Tap("Ranged");
        Assert.True(EngineLoop.FramesUntil(() => Health(vodyanoy) < health, 60));
    }

    /// <summary>
    /// Called back, the hammer takes the player to where it is, and is caught there.
    /// </summary>
    [Fact]
    public void CalledBackTheWayfaringHeadsHammerTakesThePlayerToIt()
    {
        Arm("enhancement_hammer_teleport");
        DMG_FlyingHammer hammer = Throw(3f);
        Vector3 there = hammer.transform.position;
        CombatTests.Tap("Ranged");
        Assert.InRange(Vector2.Distance(Player.transform.position, there), 0f, 0.5f);
        Assert.True(EngineLoop.FramesUntil(() => !hammer, 30));
    }

    /// <summary>
    /// Called back, the hammer brings a bolt down on the vodyanoy that it struck: the bolt's blow
    /// follows the hammer's two.
    /// </summary>
    [Fact]
    public void CalledBackTheThunderHeadsHammerBringsABoltDownOnTheFoeItStruck()
    {
        Entity vodyanoy = Arm("enhancement_chain_lightning", new Vector3(3, 0, 0))[0];
        float health = Health(vodyanoy);
        DMG_FlyingHammer hammer = Throw(4f);
        float blow = health - Health(vodyanoy);
        CombatTests.Tap("Ranged");
        GameObject bolt = GameObject.Find("perun_lightning_bolt(Clone)");
        Assert.Equal(vodyanoy.transform.position, bolt.transform.position);
        Assert.True(EngineLoop.FramesUntil(() => !hammer && !bolt, 120));
        Assert.Equal(health - 3 * blow, Health(vodyanoy));
    }
}
