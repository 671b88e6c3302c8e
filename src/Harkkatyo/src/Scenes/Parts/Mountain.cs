/*
 * Scene that slides a line sprite down the screen from y = 700 at 170 units per second. Once y
 * drops below −400, which takes about 6.5 seconds, the sprite fades to black every frame.
 */
using Jypeli;
using Harkkatyo.src.Components;
using Microsoft.Xna.Framework;

namespace Harkkatyo.src.Scenes.Parts
{
    class Mountain : Scene
    {
        private LineSprite mountain;

        public override void Init()
        {
            mountain = new LineSprite("whoswatchingme.png");
            mountain.MoveSpriteTo(0.0, yPos);
            mountain.enableAngularMovement = true;
        }

        public override void Draw(Canvas canvas, double delta)
        {
            mountain.UpdateAndDraw(canvas, delta);
        }

        /// <summary>
        /// Field initializers run before Init, so Init already places the sprite at 700.
        /// </summary>
        private double yPos = 700.0; 
        private bool yes;
        public override void Update(double delta)
        {
            mountain.MoveSpriteTo(0.0, yPos);

            int speed = 170;
            yPos -= speed * delta;
            if (yPos < -400)
            {
                mountain.FadeToBlack(4);
            }
        }
    }
}
