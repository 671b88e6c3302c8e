/*
 * Checks the song clock and the beats that SyncManager reads from a sync data file. A demo starts
 * the music, the song is moved close to two known beats, and QuerySync is polled until each beat
 * fires. A file of lines that fail to parse must be reported on the console.
 */
using System.Diagnostics;
using System.IO;
using System.Threading;
using Harkkatyo.src;
using Xunit;

namespace Harkkatyo.Tests
{
    public class MusicTests
    {
        /// <summary>
        /// Polls every 5 ms for up to 2 s; a true from QuerySync uses that beat up, as the asserts
        /// after each wait show.
        /// </summary>
        private static bool WaitForSync(int track)
        {
            Stopwatch waited = Stopwatch.StartNew();
            while (waited.Elapsed.TotalSeconds < 2)
            {
                if (SyncManager.QuerySync(track))
                {
                    return true;
                }
                Thread.Sleep(5);
            }
            return false;
        }

        [Fact]
        public void SyncDataLinesBecomeBeatsAtTheirTimesOnTheSongsClock()
        {
            using (CapturedConsole console = new CapturedConsole())
            {
                TestDemo demo = new TestDemo();
                demo.Begin();
                try
                {
                    // Stops only when both calls return false; a true for track 6 skips track 24
                    // in that round, so the loop runs again.
                    while (SyncManager.QuerySync(6) || SyncManager.QuerySync(24))
                    {
                        // beats left over from the other tests' shows
                    }

                    // data/syncdata.txt: "6 16.0", then "24 17.0"
                    MusicManager.ChangeMusicPosition(15.5);
                    Thread.Sleep(100);
                    // 100 ms after moving to 15.5 s the clock must have run on to between 15.55
                    // and 15.95, still before the beat at 16.0.
                    Assert.InRange(MusicManager.GetSongPositionInSeconds(), 15.55, 15.95);
                    Assert.False(SyncManager.QuerySync(6));

                    Assert.True(WaitForSync(6));
                    Assert.False(SyncManager.QuerySync(6));
                    Assert.False(SyncManager.QuerySync(24));
                    Assert.True(WaitForSync(24));
                }
                finally
                {
                    MusicManager.CloseSyncThread();
                }
            }
        }

        [Fact]
        public void SyncDataLinesThatDoNotParseAreReported()
        {
            File.WriteAllLines("data/unparsable-sync.txt", new[] { "x 1.5", "6 half" });
            using (CapturedConsole console = new CapturedConsole())
            {
                new SyncManager("unparsable-sync.txt");

                // Each message names the token that failed to parse: x as a track number, half as
                // a sync time.
                Assert.Contains("Syncdata(track number) parsing failed at: x", console.Text);
                Assert.Contains("Syncdata(sync time) parsing failed at: half", console.Text);
            }
        }
    }
}
