/*
 * Caps how many swarmers can be alive at once. It keeps the stats of each added minion and counts
 * only those still present with willpower above zero.
 */
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.tile_grid.components;
using yaga.code.engine.tile_grid.managers;
using yaga.code.game.components;
using yaga.code.game.scriptableobjects;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
    public class WaterBukavacBehaviour : YagaBehaviour
{
    private List<CharacterStats> Minions;
    public int MaxNumberOfSwarmers = 5;

    public override void GetReferences()
    {
        base.GetReferences();
        this.Minions = new List<CharacterStats>();
    }

    public bool CanSpawnSwarmer()
    {
        // Example: with the default cap of 5 and five tracked minions, one of them at zero
        // willpower, the count prunes it to 4 and spawning is allowed.
        return GetMinionsCount() < MaxNumberOfSwarmers;
    }
    private int GetMinionsCount()
    {
        if (this.Minions == null)
            return 0;

        for (int i = this.Minions.Count - 1; i >= 0; i--)
        {
            if (this.Minions[i] == null || this.Minions[i].CurrentWillpower <= 0)
            {
                 this.Minions.RemoveAt(i);
            }
        }

        return this.Minions.Count;
    }

    public void AddMinion(GameObject Minion)
    {
        if (this.Minions == null)
            this.Minions = new List<CharacterStats>();
        
        // A minion without CharacterStats adds null, which the next count removes.
        this.Minions.Add(Minion.GetComponent<CharacterStats>());
    }
}
}
