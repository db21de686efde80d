using System.Collections.Generic;
using yaga.code.game.user_data.data;

namespace yaga.code.game.user_data.states
{
    /// <summary>
    /// Flags shared by every save slot, kept in the global data.
    /// </summary>
    public class GlobalFlags
    {
        private List<GlobalFlag> flags;

        public GlobalFlags(List<GlobalFlag> flags)
        {
            this.flags = flags;
        }

        /// <summary>
        /// Null when the flag was never set.
        /// </summary>
        public string GetFlagValue(string id)
        {
            GlobalFlag flag = flags.Find(x => x.Id == id);
            return flag != null ? flag.Value : null;
        }
    }
}
