/*
 * A serializable pairing of a description text with the chapter it links to.
 */
using System;
using yaga.code.game.scriptableobjects.datatypes;
using yaga.code.engine;

namespace yaga.code.game.scriptable_objects.narrative
{
    [Serializable]
    public class ChapterTransitionData
    {
        public string Description;
        public ChapterDefinition ChapterLink;
    }
}
