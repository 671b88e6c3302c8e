/*
 * Checks how LineSprite turns a picture into coloured lines and moves them: the colours taken from
 * picture rows, the two-phase fade, the row-by-row drop that Welcome uses, and the homing of a
 * displaced line during reconstruction. Each test builds its own sprite and calls it directly with
 * fixed time steps, so no window or game loop runs; only the fade test also waits on real time.
 */
using System.Linq;
using System.Threading;
using Harkkatyo.src.Components;
using Jypeli;
using Xunit;

namespace Harkkatyo.Tests
{
    public class LineSpriteTests
    {
        [Fact]
        public void PictureRowsBecomeLinesOfTheirColoursAndMagentaIsLeftOut()
        {
            // data/pattern.png: each row red, red, magenta, magenta, green, green
            LineSprite sprite = new LineSprite("pattern.png");

            // Distinct keeps one entry per colour, so the count of two below means no colour but
            // red and green made a line.
            Color[] colours = sprite.GetLineData().Select(l => l.color).Distinct().ToArray();

            Assert.Contains(Color.Red, colours);
            Assert.Contains(new Color(0, 255, 0), colours);
            Assert.DoesNotContain(Color.Magenta, colours);
            Assert.Equal(2, colours.Length);
        }

        [Fact]
        public void SineSyncsFadeGoesToWhiteThenToBlack()
        {
            LineSprite sprite = new LineSprite("jorkkinono.png");
            // Starts LineSprite's static fade timer; the black phase below gets real time on it,
            // 20 sleeps of 15 ms, about 0.3 s.
            LineSprite.InitializeSpriteFadeTimer();

            for (int i = 0; i < 20 && sprite.GetLineData().Any(l => l.color != Color.White); i++)
            {
                sprite.FadeToWhiteThenBlack(20, 0.016);
            }
            Assert.All(sprite.GetLineData(), l => Assert.True(l.color == Color.White));

            for (int i = 0; i < 20; i++)
            {
                Thread.Sleep(15);
                sprite.FadeToWhiteThenBlack(20, 0.016);
            }
            Assert.All(sprite.GetLineData(), l => Assert.True(l.color == Color.Black));
        }

        [Fact]
        public void WelcomesDropIsDoneOnlyWhenEveryRowHasLanded()
        {
            // as Welcome drops its sprite from above the screen
            LineSprite sprite = new LineSprite("duckosmall.png");
            // 240 is half of the 480-pixel window height, with y up from the centre, so lifting
            // the sprite by 240 plus half its own height puts it above the top edge.
            sprite.MoveSpriteTo(0, 240 + sprite.ImgDimensions.Y / 2);
            double[] startTimes = sprite.GenStartTimes(.015);

            // at 0.02 s only the first two rows have started, and they land
            bool done = false;
            // Forty calls at a fixed 0.02 s give the started rows time to land while the later
            // rows stay unstarted.
            for (int i = 0; i < 40; i++)
            {
                done = sprite.MoveLineToYposLineByLine(startTimes, 0.02, -sprite.ImgDimensions.Y / 2, false, 10);
            }
            Assert.False(done);

            for (int i = 0; i < 40 && !done; i++)
            {
                done = sprite.MoveLineToYposLineByLine(startTimes, 10.0, -sprite.ImgDimensions.Y / 2, false, 10);
            }
            Assert.True(done);
            // Each p1.Y must lie from the target -h/2 less the 10 that was also the last argument,
            // up to h/2, where h is the picture height.
            Assert.All(sprite.GetLineData(), l => Assert.InRange(l.p1.Y, -sprite.ImgDimensions.Y / 2 - 10, sprite.ImgDimensions.Y / 2));
        }

        [Fact]
        public void ReconstructionIsDoneOnlyWhenEveryLineHasHomed()
        {
            LineSprite sprite = new LineSprite("pattern.png");
            sprite.MoveSpriteTo(0, 0);
            sprite.reconstructionData.enabled = true;
            Canvas canvas = new Canvas();
            sprite.UpdateAndDraw(canvas, 0.016);
            sprite.UpdateAndDraw(canvas, 0.016);
            Assert.True(sprite.reconstructionData.reconstructionIsDone);

            // the first line is thrown off its place, as ConstructSprite scatters its lines
            Line first = sprite.GetLineData()[0];
            // A woken p1 with speed 100 and angular movement on must make the next frame report
            // not done.
            first.p1.X += 50;
            first.p1.sleep = false;
            first.p1.magnitude = 100;
            sprite.enableAngularMovement = true;
            sprite.UpdateAndDraw(canvas, 0.016);
            Assert.False(sprite.reconstructionData.reconstructionIsDone);

            for (int i = 0; i < 100 && !sprite.reconstructionData.reconstructionIsDone; i++)
            {
                sprite.UpdateAndDraw(canvas, 0.016);
            }

            Assert.True(sprite.reconstructionData.reconstructionIsDone);
            Assert.True(first.p1.sleep);
            // Assert.Equal on doubles has no tolerance here, so the line must end exactly on the
            // home x from Getp1Id.
            Assert.Equal(first.Getp1Id().X, first.p1.X);
        }
    }
}
