using System;
using System.Collections;
using yaga.code.game.enums;

namespace yaga.code.engine
{
    /// <summary>
    /// What follows a dialogue cutscene: the callback at its end, the director and overlay states
    /// to enter, and an optional routine that runs while the screen is faded out.
    /// </summary>
    public class SudiceEndCutsceneOptions
    {
        public Action callbackOnEnd;
        public GameDirectorState nextState;
        public SudiceOverlayState nextOverlayState;
        public IEnumerator routineDuringFadeout;
    }
}
