/*
 * Shows one sprite whose lines are scattered horizontally between the screen edges, given random
 * angles with magnitude 1.1, and left free to move. Reconstruction is enabled at point (0, 0) with
 * magnitude 30. All motion happens inside the sprite's UpdateAndDraw, called from Draw, so Update
 * does nothing.
 */
using Jypeli;
using AdvanceMath;
using Harkkatyo.src.Components;

namespace Harkkatyo.src.Scenes.Parts
{
    class ExplodingSprite : Scene
    {
        LineSprite testSprite;


        bool explosionFlag = true;

        public override void Init()
        {
            testSprite = new LineSprite("drop.png");
            testSprite.MoveSpriteTo(0, 0);
            testSprite.MessLinesPositionsSplit(Demo.LEFT_EDGE, Demo.RIGHT_EDGE);
            testSprite.RandomizeAngleAndSetMagnitude(1.1);
            testSprite.enableAngularMovement = true;
            testSprite.reconstructionData.enabled = true;
            testSprite.reconstructionData.x = 0;
            testSprite.reconstructionData.y = 0;
            testSprite.reconstructionData.magnitude = 30;
        }

        public override void Draw(Canvas canvas, double delta)
        {
            // The fade layer is drawn first, so the sprite appears on top of it.
            FadeDraw.UpdateAndDraw(canvas);
            testSprite.UpdateAndDraw(canvas, delta);
        }

        public override void Update(double delta)
        {

        }

    }
}
