/*
 * Pairs a track number with a sync time, and wraps one such pair with its own Jypeli Timer and a
 * flag, starting true, saying whether the slot is free for reuse.
 */
using Jypeli;

namespace Harkkatyo
{
    public struct Sync
    {
        public double syncTime;
        public int trackNumber;
        public Sync(int t, double s)
        {
            trackNumber = t;
            syncTime = s;
        }
    }


    public class RelevantSync
    {
        public Timer timeOfLife;
        public Sync syncData;
        public bool freeToBeUsed;

        public RelevantSync()
        {
            syncData = new Sync();
            timeOfLife = new Timer();
            freeToBeUsed = true;
        }
    }
}
