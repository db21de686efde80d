/*
 * Outcome of an attack: Hit as the zero default, or Miss.
 */
namespace yaga.code.game.enums
{
    public enum AttackResult
    {
        Hit,
        Miss
    }
}
