/*
 * A condition that passes when game_object is set, is neither invisible nor underground according
 * to its CharacterStats, and its Entity is not dead.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.utils;

namespace yaga.code.game.nodecanvas.conditiontasks
{

    [Category("Yaga")]
    [Name("Is Targetable")]
    [Icon("Yaga")]
    public class IsTargetable : ConditionTask
    {
        public BBParameter<GameObject> game_object;

        protected override bool OnCheck() {

            if (game_object.value == null){
                return false;
            }

            CharacterStats cs= game_object.value.GetComponent<CharacterStats>();

            // An object without CharacterStats skips the visibility tests and is judged only by
            // its Entity's IsDead.
            if (cs) {
                if (cs.IsInvisible || cs.IsUnderground) {
                    return false;
                }
            }

            // The dead check runs for every object that passes the visibility tests.
            Entity entity = game_object.value.GetComponent<Entity>();

            if (entity.IsDead){
                return false; 
            }

            return true;
        }

        protected override string info {
            get { return game_object + " is Targetable"; }
        }

    }
}
