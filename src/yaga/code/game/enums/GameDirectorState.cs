/*
 * Top-level states the game director can be in, from System at zero through Cutscenes.
 */
using playground.code.ecs;
using yaga.code.utils;

namespace yaga.code.game.enums
{
    public enum GameDirectorState
    {
        System,
        Gameplay,
        Menus,
        Dialogue,
        Cutscenes
    }
}
