using UnityEngine;

namespace yaga.code.game.combat.datatypes {
    
    /// <summary>  This is the only Monobehaviour attached to the prefab that is going to be used per Source entity that instances the prefab, so, the prefab of specific DamagerData type and DamagerName will ask for the attack by using YagaResources.GetDamagerResource and take the prefab using specific vars. </summary>
    public class DamagerID : MonoBehaviour
    {
        /// <summary>
        /// The dropdown lists the same damager names as Damager, so both components can be matched
        /// by name.
        /// </summary>
        [Strings.YagaProperty("yaga.code.game.Strings+DamagerNames.Values")]
        public string DamagerName;
    }
}
