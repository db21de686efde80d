/*
 * Serializable list of quest data that can absorb another library's quests by appending them.
 */
using System;
using System.Collections.Generic;
using yaga.code.game.map_generation;

namespace yaga.code.game.scriptableobjects
{
    [Serializable]
    public class QuestLibrary
    {
        public List<QuestData> Quests;

        /// <summary>
        /// A null library is ignored. Quests are appended without removing duplicates, so merging
        /// the same library twice lists its quests twice.
        /// </summary>
        public void CopyFrom(QuestLibrary library)
        {
            if (library == null)
            {
                return;
            }

            if (Quests == null)
            {
                Quests = new List<QuestData>(library.Quests.Count);
            }

            Quests.AddRange(library.Quests);
        }

        public void RebuildList(ContentLibraryPack pack)
        {
        }
    }
}
