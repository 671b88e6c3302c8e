// Stand-in for AdvanceMath, the maths library that comes with Jypeli: the one member that
// Harkkatyo calls.
using System;

namespace AdvanceMath
{
    public static class MathHelper
    {
        public static double ToRadians(double degrees)
        {
            return degrees * Math.PI / 180.0;
        }
    }
}
