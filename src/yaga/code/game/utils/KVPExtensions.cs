/*
 * Treats a float pair as an inclusive range whose ends may come in either order: the pair (5, 2)
 * contains 2, 3.5 and 5.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entitas;
using yaga.code.engine;
using yaga.code.engine.modifier;
using yaga.code.game.entitas;
using yaga.code.game.entitas.codegen;

namespace yaga.code.game.utils
{
    static class KVPExtensions
    {
        public static bool Contains(this KeyValuePair<float, float> kvp, float value)
        {
            var min = Math.Min(kvp.Key, kvp.Value);
            var max = Math.Max(kvp.Key, kvp.Value);
            return min <= value && value <= max;
        }
    }
}
