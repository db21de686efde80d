using yaga.code.game.ui;

namespace yaga.code.game
{
    /// <summary>
    /// A row that describes a property of a blueprint; a property used with a button shows that
    /// button's prompt.
    /// </summary>
    public class WeaponDefinitionProperty : UnityEngine.MonoBehaviour
    {
        public ControllerAwarePrompt ActionPrompt;
    }
}
