/*
 * Tracks the stats of the minions a summoner has spawned and reports how many are still alive,
 * pruning destroyed ones and those whose willpower has reached zero each time the count is asked
 * for.
 */
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.tile_grid.components;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
	public class StuhacWindcallerBehaviour : YagaBehaviour
{
    private List<CharacterStats> MinionsRoot;

    void Start()
    {
       MinionsRoot = new List<CharacterStats>(); 
    }
    
    public int GetMinionsCount()
    {
        if (MinionsRoot == null)
            return 0;

        // Walks backwards so that RemoveAt does not shift entries that have not been checked yet.
        for (int i = MinionsRoot.Count - 1; i >= 0; i--)
        {
            if (MinionsRoot[i] == null || MinionsRoot[i].CurrentWillpower <= 0)
            {
                MinionsRoot.RemoveAt(i);
            }
        }
        
        return MinionsRoot.Count;
    }
    
    public void AddMinion(GameObject Minion)
    {
        if (MinionsRoot == null)
            MinionsRoot = new List<CharacterStats>();
        
        MinionsRoot.Add(Minion.GetComponent<CharacterStats>());
    }
}
}
