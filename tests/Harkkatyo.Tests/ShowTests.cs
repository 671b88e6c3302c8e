/*
 * Checks the whole show as TestDemo runs it frame by frame at chosen song times. The current
 * subscene is read back from the console lines that announce each change, the show must end at 130
 * seconds, and each subscene must draw lines in its picture's colour into the demo's canvas. Each
 * test closes the sync thread in finally, so a failed assertion does not leave it running.
 */
using System.Diagnostics;
using System.Text.RegularExpressions;
using Harkkatyo.src;
using Xunit;

namespace Harkkatyo.Tests
{
    public class ShowTests
    {
        private static string CurrentSubscene(string printed)
        {
            MatchCollection changes = Regex.Matches(printed, "Current subscene was changed to: (\\w+)");
            // The last announcement wins; if none has been printed, changes.Count - 1 is -1 and
            // the indexing throws, failing the test.
            return changes[changes.Count - 1].Groups[1].Value;
        }

        [Fact]
        public void SubscenesChangeOnTheSongClockAndTheShowEndsAt130Seconds()
        {
            string[] scenes = { "WELCOME", "BALLDANCE", "SINESYNC", "MOUNTAIN", "CONSTRUCTSPRITE", "SINEWITCH", "BOUNCY3DOBJECT", "PLATES3D" };
            // changeTimes[i] ends scenes[i] and starts scenes[i + 1], so there are seven times for
            // eight scenes: 14.8 s must still be WELCOME and 15.1 s must be BALLDANCE.
            double[] changeTimes = { 15.0, 25.0, 35.5, 45.0, 57.5, 78.0, 108.5 };
            using (CapturedConsole console = new CapturedConsole())
            {
                TestDemo demo = new TestDemo();
                demo.Begin();
                try
                {
                    demo.Frame();
                    Assert.Equal("WELCOME", CurrentSubscene(console.Text));
                    for (int i = 0; i < changeTimes.Length; i++)
                    {
                        demo.FrameAt(changeTimes[i] - 0.2);
                        Assert.Equal(scenes[i], CurrentSubscene(console.Text));
                        demo.FrameAt(changeTimes[i] + 0.1);
                        Assert.Equal(scenes[i + 1], CurrentSubscene(console.Text));
                    }

                    demo.FrameAt(129.8);
                    // The captured output is the failure message, so an early exit shows what was
                    // printed.
                    Assert.False(demo.ExitRequested, console.Text);
                    demo.FrameAt(130.1);

                    // The three closing messages must come in this order, with only whitespace
                    // between them.
                    Assert.Matches("Closing app...\\s+Aborting syncThread...\\s+Bye...", console.Text);
                    Assert.True(demo.ExitRequested);
                }
                finally
                {
                    MusicManager.CloseSyncThread();
                }
            }
        }

        [Fact]
        public void EachSubsceneDrawsItsEffectInLines()
        {
            // song time in the subscene, and the colour of its picture (PLATES3D's colours are random)
            object[][] subscenes =
            {
                new object[] { 6.0, "WELCOME", 0xFFDC00 },
                new object[] { 15.2, "BALLDANCE", 0x00FFFF },
                new object[] { 25.2, "SINESYNC", 0xFF8040 },
                new object[] { 35.7, "MOUNTAIN", 0x78C878 },
                new object[] { 45.2, "CONSTRUCTSPRITE", 0xFFC8A0 },
                new object[] { 57.7, "SINEWITCH", 0x3C78FF },
                new object[] { 78.2, "BOUNCY3DOBJECT", 0x00FFFF },
                new object[] { 108.7, "PLATES3D", -1 },
            };
            using (CapturedConsole console = new CapturedConsole())
            {
                TestDemo demo = new TestDemo();
                demo.Begin();
                try
                {
                    foreach (object[] subscene in subscenes)
                    {
                        // Each entry holds a boxed double, a string and a boxed int; the unboxing
                        // casts need exactly those types, and a colour of -1 lets any colour pass.
                        demo.FrameAt((double)subscene[0]);
                        Assert.Equal(subscene[1], CurrentSubscene(console.Text));

                        // MOUNTAIN's picture scrolls in from above the screen
                        Stopwatch painting = Stopwatch.StartNew();
                        // Runs extra frames for up to 5 s of real time until a line of the
                        // expected colour appears.
                        while (!HasLines(demo, (int)subscene[2]) && painting.Elapsed.TotalSeconds < 5)
                        {
                            demo.Frame();
                        }
                        Assert.True(HasLines(demo, (int)subscene[2]), (string)subscene[1] + " drew no lines");
                    }
                    Assert.False(demo.ExitRequested, console.Text);
                }
                finally
                {
                    MusicManager.CloseSyncThread();
                }
            }
        }

        private static bool HasLines(TestDemo demo, int rgb)
        {
            for (int i = 0; i < demo.Canvas.vertexCount; i++)
            {
                Microsoft.Xna.Framework.Color c = demo.Canvas.vertices[i].Color;
                // Packs the vertex colour as 0xRRGGBB, matching the table: 0xFF8040 is red 255,
                // green 128, blue 64. Only the first vertexCount vertices, the ones drawn, are
                // checked.
                if (rgb == -1 || (c.R << 16 | c.G << 8 | c.B) == rgb)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
