/*
 * Empty MonoBehaviour base class with no fields or behaviour of its own.
 */
using UnityEngine;

namespace yaga.code.engine
{
    public class YagaComponent : MonoBehaviour
    {
    }
}
