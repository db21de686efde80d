/*
 * At start, adapts this creature to the current map. The map's environment tag is merged into
 * FetchTargetTags, and a Spine skin is chosen from that same tag. Nothing changes when there is no
 * running game.
 */
using NodeCanvas.BehaviourTrees;
using NodeCanvas.Framework;
using Spine.Unity;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.buffs;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
  public class StrigaBehaviour : YagaBehaviour
  {
    public GameObject EnemyBone;
    public TagList FetchTargetTags;

    public bool AddEnvironmentTypeTag = true;

    void Start()
    {
      if (YagaGame.CurrentGame == null)
      {
        return;
      }

      //Add tag for finding target environment
      FetchTargetTags = FetchTargetTags.Union(YagaGame.CurrentGame.MapTransition.CurrentMapData.EnvironmentTag);

      //Add skin below
      SkeletonAnimation skeletonAnim = GetComponent<SkeletonAnimation>();

      // Tags are tested in this order and the first match wins, so a map tagged both creepy_forest
      // and forest gets the creepy_forest skin. The farms tag maps to the "fields" skin, and a map
      // with none of these keeps the default skin.
      if (YagaGame.CurrentGame.MapTransition.CurrentMapData.EnvironmentTag.HasTag("winter"))
      {
        skeletonAnim.skeleton.SetSkin("winter");
      }
      else if (YagaGame.CurrentGame.MapTransition.CurrentMapData.EnvironmentTag.HasTag("swamp"))
      {
        skeletonAnim.skeleton.SetSkin("swamp");
      }
      else if (YagaGame.CurrentGame.MapTransition.CurrentMapData.EnvironmentTag.HasTag("farms"))
      {
        skeletonAnim.skeleton.SetSkin("fields");
      }
      else if (YagaGame.CurrentGame.MapTransition.CurrentMapData.EnvironmentTag.HasTag("creepy_forest"))
      {
        skeletonAnim.skeleton.SetSkin("creepy_forest");
      }
      else if (YagaGame.CurrentGame.MapTransition.CurrentMapData.EnvironmentTag.HasTag("forest"))
      {
        skeletonAnim.skeleton.SetSkin("forest");
      }
    }
  }
}
