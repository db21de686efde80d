/*
 * Brings in a fetched creature during a flying move while the caster's GodMode is on. At fly_in
 * Start a random creature matching the caster's fetch tags loads asynchronously and spawns held
 * inert, and a frame later it is attached to the caster's EnemyBone. At the Peak event it is
 * reactivated and handed to the caster's parent. Because the load can finish after Peak, peakFired
 * records whether Peak has passed, and both the load callback and AttachPostSpawn check it so that
 * a late spawn is released rather than left frozen.
 */
using NodeCanvas.BehaviourTrees;
using System.Collections.Generic;
using UnityEngine;
using yaga.code.game.behaviours;
using yaga.code.game.content;
using yaga.code.game.scriptableobjects;
using yaga.code.engine;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;

public class CM_StrigaFetchEnemy : CombatMoveScript
{
    private Entity fetchedEnemyEntity;
    private BehaviourTreeOwner fetchedEnemyBehaviourTree;
    private CharacterState fetchedEnemyCharState;
    private PathfinderBehaviour fetchedEnemyPathfindingBehaviour;
    private StrigaBehaviour strigaBehaviour;
    private CharacterStats strigaStats;
    private AnimationPlayback fetchedEnemyAnimPlayback;
    private bool peakFired;

    public override void OnCombatMoveStart()
    {
        base.OnCombatMoveStart();

        strigaStats = sourceEntity.GetComponent<CharacterStats>();
        // Both OnCombatMoveEnd and OnCanceled turn this off again, so the caster is not left in
        // GodMode either way.
        strigaStats.GodMode = true;
    }

    public override void OnCombatMoveEnd()
    {
        base.OnCombatMoveEnd();

        if(strigaStats)
        {
            strigaStats.GodMode = false;
        }
    }

    public override void OnCanceled()
    {
        base.OnCanceled();

        if (strigaStats)
        {
            strigaStats.GodMode = false;
        }
    }

    public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
    {

        base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);

        if (animationName == "fly_away" && eventName == "Complete")
        {
            // Chains fly_in, non-looping, right after fly_away completes; its Start and Peak
            // events drive the branches below.
            ChangeEntityAnimation("fly_in", false);
        }

        if (animationName == "fly_in" && eventName == "Start")
        {
            // Reset on every fly_in so that a Peak from an earlier pass does not count.
            peakFired = false;
            strigaBehaviour = sourceEntity.GetComponent<StrigaBehaviour>();

            List<YagaContent> yagaContents = new List<YagaContent>();

            // Fills the list with creature assets carrying the fetch tags, across rarities
            // VeryCommon to VeryRare. With no match the method returns and nothing spawns.
            Globals.Content.Creatures.GetAssetsList(yagaContents, strigaBehaviour.FetchTargetTags, null, Rarity.VeryCommon, Rarity.VeryRare);

            if (yagaContents.Count == 0)
            {
                return;
            }

            // The int overload of Random.Range excludes the upper bound, so with three entries the
            // index is 0, 1 or 2.
            YagaContent yagaContent = yagaContents[Random.Range(0, yagaContents.Count)];

            yagaContent.LoadTemplateAsync((GameObject enemyTemplate) =>
            {
                if (enemyTemplate == null)
                {
                    return;
                }

                GameObject enemyGO = enemyTemplate.Spawn();
                StartCoroutine(AttachPostSpawn(enemyGO)); //Giving time for ai to initialize

                fetchedEnemyEntity = enemyGO.GetComponent<Entity>();
                fetchedEnemyBehaviourTree = enemyGO.GetComponent<BehaviourTreeOwner>();
                fetchedEnemyCharState = enemyGO.GetComponent<CharacterState>();
                fetchedEnemyPathfindingBehaviour = enemyGO.GetComponent<PathfinderBehaviour>();
                fetchedEnemyAnimPlayback = enemyGO.GetComponent<AnimationPlayback>();

                EntityDeath ed = enemyGO.GetComponent<EntityDeath>();
                if (ed)
                {
                    // The fetched creature awards no XP, and its loot setting is cleared.
                    ed.AwardXP = false;
                    ed.DropLoot = null;
                }

                // If Peak fired while the template was still loading, the creature is left active,
                // and AttachPostSpawn releases it at the bone.
                if (peakFired)
                {
                    return;
                }

                // Until Peak the creature stays inert, with its animation, movement, colliders,
                // behaviour tree, character state and pathfinding all switched off.
                if (fetchedEnemyAnimPlayback)
                    fetchedEnemyAnimPlayback.enabled = false;

                if (fetchedEnemyEntity)
                {
                    fetchedEnemyEntity.MovementEnable(false);
                    fetchedEnemyEntity.CollidersEnable(false);
                }

                if (fetchedEnemyBehaviourTree)
                    fetchedEnemyBehaviourTree.enabled = false;

                if (fetchedEnemyCharState)
                    fetchedEnemyCharState.enabled = false;

                if (fetchedEnemyPathfindingBehaviour)
                    fetchedEnemyPathfindingBehaviour.enabled = false;
            });
        }

        if (animationName == "fly_in" && eventName == "Peak")
        {
            // Set before the reactivation so that a pending load callback or AttachPostSpawn sees
            // that the creature must stay free.
            peakFired = true;

            if (fetchedEnemyAnimPlayback)
                fetchedEnemyAnimPlayback.enabled = true;

            if (fetchedEnemyEntity)
            {
                fetchedEnemyEntity.MovementEnable(true);
                fetchedEnemyEntity.CollidersEnable(true);

                SkinRandomizer randomizer = fetchedEnemyEntity.GetComponent<SkinRandomizer>();
                if (randomizer)
                {
                    randomizer.ReapplySkin();
                }
            }

            if (fetchedEnemyBehaviourTree)
                fetchedEnemyBehaviourTree.enabled = true;

            if (fetchedEnemyCharState)
                fetchedEnemyCharState.enabled = true;

            if (fetchedEnemyPathfindingBehaviour)
                fetchedEnemyPathfindingBehaviour.enabled = true;

            // The behaviour tree sits on the spawned root object, so this moves the creature from
            // the bone to the caster's parent at its current world position.
            if (fetchedEnemyBehaviourTree)
                fetchedEnemyBehaviourTree.transform.parent = sourceEntity.transform.parent;
        }
    }

    private System.Collections.IEnumerator AttachPostSpawn(GameObject go)
    {
        yield return new WaitForEndOfFrame();

        // Relies on strigaBehaviour being cached at fly_in Start. A zero local position places the
        // creature exactly on the bone, which it then follows until released.
        go.transform.parent = strigaBehaviour.EnemyBone.transform;
        go.transform.localPosition = Vector3.zero;

        // Past "Peak" it is let go at once, where the bone holds it.
        if (peakFired)
            go.transform.parent = sourceEntity.transform.parent;
    }
}
