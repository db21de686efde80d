/*
 * A condition that compares the straight-line distance from the agent Transform to the blackboard
 * GameObject "target" against distance, using checkType and OperationTools.Compare.
 */
using NodeCanvas.Framework;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.utils;
using ParadoxNotion;
using ParadoxNotion.Design;

namespace yaga.code.game.nodecanvas.conditiontasks
{
    [Category("Yaga")]
    [Name("Distance to Enemy")]
    [Icon("Yaga")]
    public class DistanceToEnemy : ConditionTask<Transform>
    {

        public CompareMethod checkType = CompareMethod.LessThan;
        public BBParameter<float> distance = 10;

        [SliderField(0, 0.1f)]
        public float floatingPoint = 0.05f;

        //Called whenever the condition gets checked.
        protected override bool OnCheck() {
            // The value is read by the fixed name "target", not by a parameter, and a null value
            // fails the check.
            GameObject target = blackboard.GetValue<GameObject>("target");

            if (target == null)
            {
                return false;
            }

            float f = Vector3.Distance(agent.position, target.transform.position);
            // floatingPoint is passed as the comparison tolerance and can be set from 0 to 0.1 in
            // the inspector.
            return OperationTools.Compare(f, distance.value, checkType, floatingPoint);
        }

        protected override string info {
            get
            {
                // The editor label joins the text, the operator string for checkType, and
                // distance.
                return "Distance to Enemy" + OperationTools.GetCompareString(checkType) + distance;
            }
        }
    }
}
