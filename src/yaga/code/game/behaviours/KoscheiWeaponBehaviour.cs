/*
 * Marks a GameObject as a Koschei weapon of the given KoscheiWeaponType.
 */
using UnityEngine;

namespace yaga.code.game.behaviours
{
    public class KoscheiWeaponBehaviour : MonoBehaviour
    {
        public KoscheiWeaponType WeaponType;
    }
}
