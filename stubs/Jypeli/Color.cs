// Stand-in for the Jypeli library's Color: an opaque RGB colour with the named colours that
// Harkkatyo uses.
namespace Jypeli
{
    /// <summary>
    /// Jypeli's own Color also carries an AlphaComponent, which this stub lacks, so here ==
    /// compares red, green and blue only.
    /// </summary>
    public struct Color
    {
        public byte RedComponent { get; set; }
        public byte GreenComponent { get; set; }
        public byte BlueComponent { get; set; }

        public Color(byte red, byte green, byte blue)
        {
            RedComponent = red;
            GreenComponent = green;
            BlueComponent = blue;
        }

        public static bool operator ==(Color left, Color right)
        {
            return left.RedComponent == right.RedComponent && left.GreenComponent == right.GreenComponent && left.BlueComponent == right.BlueComponent;
        }

        public static bool operator !=(Color left, Color right)
        {
            return !(left == right);
        }

        /// <summary>
        /// The colour with each component lowered by howMuch, down to zero.
        /// </summary>
        public static Color Darker(Color color, int howMuch)
        {
            return new Color(Lower(color.RedComponent, howMuch), Lower(color.GreenComponent, howMuch), Lower(color.BlueComponent, howMuch));
        }

        private static byte Lower(byte component, int howMuch)
        {
            int lowered = component - howMuch;
            return (byte)(lowered < 0 ? 0 : lowered);
        }

        /// <summary>
        /// The colour of a 0xRRGGBB value.
        /// </summary>
        public static Color UIntToColor(uint rgb)
        {
            return new Color((byte)(rgb >> 16), (byte)(rgb >> 8), (byte)rgb);
        }

        public static readonly Color Aqua = new Color(0, 255, 255);
        public static readonly Color AshGray = new Color(178, 190, 181);
        public static readonly Color Black = new Color(0, 0, 0);
        public static readonly Color Blue = new Color(0, 0, 255);
        public static readonly Color BrightGreen = new Color(102, 255, 0);
        public static readonly Color BrownGreen = new Color(116, 114, 36);
        public static readonly Color DarkBlue = new Color(0, 0, 139);
        public static readonly Color Gray = new Color(128, 128, 128);
        public static readonly Color HotPink = new Color(255, 105, 180);
        public static readonly Color LightGreen = new Color(144, 238, 144);
        public static readonly Color LightPink = new Color(255, 182, 193);
        public static readonly Color Lime = new Color(0, 255, 0);
        public static readonly Color Magenta = new Color(255, 0, 255);
        public static readonly Color Mint = new Color(152, 255, 152);
        public static readonly Color Orange = new Color(255, 165, 0);
        public static readonly Color Purple = new Color(128, 0, 128);
        public static readonly Color Red = new Color(255, 0, 0);
        public static readonly Color RosePink = new Color(255, 102, 204);
        public static readonly Color SeaGreen = new Color(46, 139, 87);
        public static readonly Color SkyBlue = new Color(135, 206, 235);
        public static readonly Color Violet = new Color(238, 130, 238);
        public static readonly Color White = new Color(255, 255, 255);
        public static readonly Color Yellow = new Color(255, 255, 0);
        public static readonly Color YellowGreen = new Color(154, 205, 50);
    }
}
