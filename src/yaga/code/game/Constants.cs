/*
 * Shared isometric constants. MovementData multiplies vertical speed by IsometricVerticalRatio, so
 * 1 becomes 0.7.
 */
namespace yaga.code.game
{
    public class Constants
    {
        public class Isometric
        {
            public const float PerspectiveAngle = 60f;
            public const float AngleYAdjustment = 2f;
            public const float IsometricVerticalRatio = 0.7f;
        }
    }
}
