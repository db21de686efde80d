/*
 * Serializable lists of perk and blessing ids held by the character; both start empty.
 */
using System;
using System.Collections.Generic;

namespace yaga.code.game.user_data.data
{
    [Serializable]
    public class CharmsData
    {
        public List<string> Perks;
        public List<string> Blessings;

        public CharmsData()
        {
            Perks = new ();
            Blessings = new ();
        }
    }
}
