/*
 * A charm asset that applies one Buff to an entity. OnApply adds buffToApply through the target's
 * BuffHolder, and OnRemove removes it by the buff's Id; both do nothing when the holder or the
 * buff is missing. A context-menu entry grants the charm to player 0 through AddBlessing with the
 * charm's Id.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.buffs;
using yaga.code.game.utils;

namespace yaga.code.game.scriptableobjects
{

    [CreateAssetMenu(menuName = "Yaga/Charms/PersonalCharm Definition")]
    public class PersonalCharmDefinition : CharmDefinition {
        public string RequiredWorldFlag;
        public string RequiredPerk;
        public Sprite CardThumbnail;
        public Buff buffToApply;
        
        [ContextMenu("Debug: Add To Player")]
        public void AddToPlayer() {
            var ent = Globals.Instance.CurentGameState.GetPlayer(0).Entity;
            Globals.Instance.GameActions.AddBlessing(ent, Id);
        }
        
        public void OnApply(Entity targetEntity) {
            var buffHolder = targetEntity.GetComponent<BuffHolder>();
            if (buffHolder && buffToApply) {
                buffHolder.AddBuff(buffToApply);
            }
        }

        public void OnRemove(Entity targetEntity) {
            var buffHolder = targetEntity.GetComponent<BuffHolder>();
            if (buffHolder && buffToApply) {
                buffHolder.RemoveBuff(buffToApply.Id);
            }
        }
    }
}
