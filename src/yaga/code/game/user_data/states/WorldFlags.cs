using System.Collections.Generic;
using yaga.code.game.user_data.data;

namespace yaga.code.game.user_data.states
{
    /// <summary>
    /// The current game's world flags: string states by id, kept in the saved list. Ids and states
    /// are compared exactly.
    /// </summary>
    public class WorldFlags
    {
        private List<WorldFlag> flags;

        public WorldFlags(List<WorldFlag> flags)
        {
            this.flags = flags;
        }

        public bool HasFlag(string id)
        {
            return Find(id) != null;
        }

        public bool FlagHasState(string id, string state)
        {
            WorldFlag flag = Find(id);
            return flag != null && flag.State == state;
        }

        /// <summary>
        /// Null when the flag was never set.
        /// </summary>
        public string GetFlagState(string id)
        {
            WorldFlag flag = Find(id);
            return flag != null ? flag.State : null;
        }

        public void UpdateOrCreateNewFlag(string id, string state)
        {
            WorldFlag flag = Find(id);
            if (flag == null)
            {
                flags.Add(new WorldFlag(id, state));
                return;
            }

            flag.State = state;
        }

        /// <summary>
        /// Sets the state only when the flag does not exist yet; an existing state is kept.
        /// </summary>
        public void InitializeFlag(string id, string state)
        {
            if (!HasFlag(id))
            {
                flags.Add(new WorldFlag(id, state));
            }
        }

        private WorldFlag Find(string id)
        {
            return flags.Find(x => x.Id == id);
        }
    }
}
