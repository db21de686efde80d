/*
 * Separates default effects from permanent ones; the default member is zero.
 */
namespace yaga.code.game.buffs
{
    public enum EffectType
    {
        EffectTypeDefault,
        EffectTypePermanent
    }
}
