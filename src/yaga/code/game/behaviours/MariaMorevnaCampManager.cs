/*
 * Answers dialogue triggers by returning on an empty parameter list and otherwise reading the
 * first parameter.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours.dialogue.triggers;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
    public class MariaMorevnaCampManager : YagaBehaviour, ITrigger
    {
        public void Trigger(params string[] parameters)
        {
            if (parameters.Length == 0) return;
            var intParam = parameters[0];
        }
    }
}
