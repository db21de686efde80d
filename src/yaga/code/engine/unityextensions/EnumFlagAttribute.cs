/*
 * Empty PropertyAttribute subclass, carrying no data, for tagging serialized fields.
 */
using UnityEngine;

namespace yaga.code.engine.unityextensions
{
    public class EnumFlagAttribute : PropertyAttribute
    {
    }
}
