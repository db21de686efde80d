using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.items
{
    /// <summary>
    /// Equipping sets quest QuestId's flag to QuestId plus "_objective_found" and unequipping sets
    /// it to "_objective_lost"; for example, quest "q1" gets "q1_objective_found". Both calls pass
    /// the target's transform to GameActions.
    /// </summary>
    internal class EffectObjectiveItem : ItemEffect
    {
        public string QuestId;

        public override void OnEquip(Entity targetEntity)
        {
            base.OnEquip(targetEntity);
            Globals.Instance.GameActions.SetQuestFlag(targetEntity.transform, QuestId,QuestId+"_objective_found");
        }

        public override void OnUnequip(Entity targetEntity)
        {
            base.OnUnequip(targetEntity);
            Globals.Instance.GameActions.SetQuestFlag(targetEntity.transform, QuestId, QuestId+"_objective_lost");
        }
    }
}
