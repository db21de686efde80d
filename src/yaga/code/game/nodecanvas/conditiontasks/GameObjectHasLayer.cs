/*
 * A condition that passes when game_object is in the layer mask given by layer, through the
 * IsInLayerMask extension.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using UnityEngine;
using yaga.code.game.utils;

namespace yaga.code.game.nodecanvas.conditiontasks
{


    [Category("Yaga")]
    [Name("GameObject Has Layer")]
    [Icon("Yaga")]
    public class GameObjectHasLayer : ConditionTask
    {

        public BBParameter<GameObject> game_object;
        public BBParameter<LayerMask> layer;

        //Called whenever the condition gets checked.
        protected override bool OnCheck() {

            // An unset or empty parameter fails here, before its value is dereferenced.
            if (game_object.isNull || game_object.isNone) {
                return false;
            }

            return game_object.value.IsInLayerMask(layer.value);
        }

        protected override string info {
            // The editor label concatenates each BBParameter's ToString.
            get { return game_object + " has layer: " + layer; }
        }

    }
}
