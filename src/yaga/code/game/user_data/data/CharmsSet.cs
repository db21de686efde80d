/*
 * CharmsSet pairs a personality id with its personal charm definitions. PersonalitiesCharmsData is
 * a ScriptableObject asset holding a list of such sets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using yaga.code.game.scriptableobjects;

namespace yaga.code.game.user_data.data
{
    [Serializable]
    public class CharmsSet
    {
        public string PersonalityID;
        public List<PersonalCharmDefinition> Perks;
    }

    [Serializable]
    public class PersonalitiesCharmsData : ScriptableObject
    {
        public List<CharmsSet> PersonalityCharms;
    }
}
