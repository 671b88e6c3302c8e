/*
 * Public settings a scene sets on a sprite: reconstruction on, done and distortion flags, an x, y
 * point and a magnitude.
 */
namespace Harkkatyo.src.Components
{
    public class ReconstructionData
    {
        public bool enabled = false;
        public bool reconstructionIsDone = false;
        public bool distortedConstruction = false;
        public double x = 0;
        public double y = 0;
        public double magnitude = 0;

        public void setMag(double mag)
        {
        }
    }
}
