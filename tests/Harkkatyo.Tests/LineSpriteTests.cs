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
    }
}
