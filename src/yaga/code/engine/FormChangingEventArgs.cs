/*
 * Event payload carrying NewFormName, which is tagged with a YagaProperty attribute.
 */
using yaga.code.game;

namespace yaga.code.engine {
    public class FormChangingEventArgs : YagaEventArgs
    {
        [Strings.YagaProperty("yaga.code.game.Strings+IvanForms.Values")]
        public string NewFormName;
    }
}
