// Stand-in for the Jypeli library's RandomGen: random numbers, truth values and colours.
using System;

namespace Jypeli
{
    public static class RandomGen
    {
        private static readonly Random random = new Random();

        public static double NextDouble(double min, double max)
        {
            return min + random.NextDouble() * (max - min);
        }

        public static int NextInt(int max)
        {
            return random.Next(max);
        }

        public static int NextInt(int min, int max)
        {
            return random.Next(min, max);
        }

        public static bool NextBool()
        {
            return random.Next(2) == 0;
        }

        public static Color NextColor()
        {
            return new Color((byte)random.Next(256), (byte)random.Next(256), (byte)random.Next(256));
        }
    }
}
