/*
 * Holds an inspector-set array of MonoBehaviour attack components on a Yaga behaviour.
 */
using UnityEngine;
using yaga.code.engine;

namespace yaga.code.game.behaviours
{
    public class Minions : YagaBehaviour
    {
        public MonoBehaviour[] attackComponents;
    }
}
