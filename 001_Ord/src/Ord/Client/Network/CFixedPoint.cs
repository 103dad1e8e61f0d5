/*
 * Converts between floats and shorts scaled by 128, so 1.5 maps to 192; out-of-range floats throw
 * OverflowException.
 */
namespace Ord.Client.Network
{
    
    class CFixedPoint
    {
        private const float p = 128f;
        public static float ToFloat(short s)
        {
            return s / p;
        }
        public static short ToShort(float f)
        {
            return checked((short)(f * p));
        }
    }
}
