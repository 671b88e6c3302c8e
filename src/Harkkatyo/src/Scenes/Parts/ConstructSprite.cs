/*
 * Scene showing a line sprite whose scattered lines are drawn back toward (0,0) by its
 * reconstruction setting. Once the song passes 55 seconds the lines are thrown apart and the
 * sprite fades toward black on every frame after that.
 */
using Jypeli;
using Harkkatyo.src.Components;

namespace Harkkatyo.src.Scenes.Parts
{
    class ConstructSprite : Scene
    {
        private LineSprite sprite;
        private bool explosionFlag = true;
        private bool explosionDone;

        public override void Init()
        {
            sprite = new LineSprite("faceletti.png");
            sprite.MoveSpriteTo(0.0, 0.0);
            sprite.MessLinesPositionsSplit(Demo.LEFT_EDGE - sprite.ImgDimensions.X / 2.0, Demo.RIGHT_EDGE + sprite.ImgDimensions.Y / 2.0);
            sprite.RandomizeAngleAndSetMagnitude(100.0);
            sprite.enableAngularMovement = true;

            sprite.reconstructionData.enabled = true;
            sprite.reconstructionData.x = 0.0;
            sprite.reconstructionData.y = 0.0;
        }

        public override void Draw(Canvas canvas, double delta)
        {
            FadeDraw.UpdateAndDraw(canvas);
            sprite.UpdateAndDraw(canvas, delta);
        }

        public override void Update(double delta)
        {
            // This reads the song clock directly instead of a sync. explosionDone makes the blink
            // and the re-scatter happen once, while FadeToBlack keeps running every later frame.
            if (MusicManager.GetSongPositionInSeconds() >= 55.0)
            {
                if (explosionDone == false)
                {
                    explosionDone = true;
                    ScreenBlinker.Blink(Color.DarkBlue, 0.01, 5);
                    sprite.reconstructionData.enabled = false;
                    sprite.RandomizeAngleAndSetMagnitude(180.0);
                }
                sprite.FadeToBlack(3);
            }
        }
    }
}
