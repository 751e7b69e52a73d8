/*
 * Pair of float bounds, upper then lower in field order.
 */
namespace DORLATIX.Devices.PC5.Configs.UserConfigs
{
    public struct GearBounds
    {
        public float upperBound;
        public float lowerBound;
    }
}
