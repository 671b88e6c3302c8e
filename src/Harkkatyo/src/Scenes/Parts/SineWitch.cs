/*
 * Music-timed scene. A witch sprite starts just below the bottom edge while thirty stars burst
 * from the origin, arc up and fall. Stars that leave the screen respawn on sync 6. After 63 s of
 * the song the witch rises at 50 units/s until its centre passes Y = 0. From 75 s on, it climbs at
 * 150 units/s, the striped background stops reconstructing and fades, and stars stop respawning.
 * Draw layers background, then stars, then the witch.
 */
using System;
using System.Collections.Generic;
using Jypeli;
using AdvanceMath;
using Harkkatyo.src.Components;

namespace Harkkatyo.src.Scenes.Parts
{
    class SineWitch : Scene
    {
        LineSprite witch;
        LineSprite colorBackground;
        static LineSprite starImage = new LineSprite("star.png");

        bool moveToCenterDone = false;

        List<Star> stars = new List<Star>();

        Vec2 witchPos = new Vec2();
        /// <summary>
        /// Each star owns its own LineSprite. pos holds both a point and a velocity, stored as
        /// angle plus magnitude.
        /// </summary>
        class Star
        {
            bool rotDir = false;

            LineSprite img = new LineSprite("star.png");
            Vec2 pos = new Vec2();
            double drop = 2.000002;
            int rotAmount = 1;
            public bool enableRespawn = true;

            /// <summary>
            /// Also used to respawn, so it resets every piece of motion state: speed 1.1 to 4.5,
            /// random direction, spin direction and step, and color.
            /// </summary>
            public void init(double x, double y)
            {
                rotDir = RandomGen.NextBool();
                rotAmount = RandomGen.NextInt(1, 10);
                img.EnableRotation = true;

                drop = 2;
                pos.X = x;
                pos.Y = y;
                pos.magnitude = RandomGen.NextDouble(1.1, 4.5);
                pos.angle = MathHelper.ToRadians(RandomGen.NextInt(360));
                img.enableAngularMovement = false;
                img.RotationAngle = RandomGen.NextDouble(-4, 4);
                img.ChangeColorOfAllLines(RandomGen.NextColor());
            }

            /// <summary>
            /// Rotation changes by rotAmount on every call, not scaled by delta, and the position
            /// step is also per call. Outward speed shrinks by delta and can turn negative, which
            /// reverses the direction. drop starts at +2 and loses 3 per second, so the star first
            /// rises and then falls faster. At 60 fps, after one second drop is about -1 per frame.
            /// </summary>
            public void update(double delta)
            {
                if(rotDir)
                {
                    img.RotationAngle += rotAmount;
                }
                else
                {
                    img.RotationAngle -= rotAmount;
                }

                pos.magnitude -= 1.0*delta;
                pos.X += Math.Cos(pos.angle) * pos.magnitude;
                pos.Y += Math.Sin(pos.angle) * pos.magnitude;
                drop -= 3 * delta;
                pos.Y += drop;
                img.MoveSpriteTo(pos.X, pos.Y);
            }

            public bool isBelowScreen()
            {
                // A star counts as below once its centre is a full image height under the bottom
                // edge.
                if (pos.Y < Demo.BOTTOM_EDGE - img.ImgDimensions.Y)
                {
                    return true;
                }

                return false;
            }

            public void draw(Canvas canvas, double delta)
            {
                img.UpdateAndDraw(canvas, delta);
            }
        }


        public override void Init()
        {

            witch = new LineSprite("witch.png");

            witchPos.X = 0;
            // The witch's centre is half its height below the bottom edge, so it starts out of
            // view.
            witchPos.Y = Demo.BOTTOM_EDGE-witch.ImgDimensions.Y/2;

            witch.MoveSpriteTo(witchPos.X, witchPos.Y);

            for (int i = 0; i < 30; i++)
            {
                stars.Add(new Star());
            }

            foreach (Star star in stars)
            {
                star.init(0, 0);
            }



            colorBackground = new LineSprite("viivoitettu.png");
            colorBackground.MoveSpriteTo(0, 0);

            colorBackground.RandomizeAngleAndSetMagnitude(1.4);
            // The lines scatter beyond both screen edges by one image width. The later
            // RandomizeAngleAndSetMagnitude call sets the magnitude to 150.
            colorBackground.MessLinesPositionsSplit(Demo.LEFT_EDGE - colorBackground.ImgDimensions.X, Demo.RIGHT_EDGE + colorBackground.ImgDimensions.X);
            colorBackground.enableAngularMovement = true;
            colorBackground.RandomizeAngleAndSetMagnitude(150);
          

            colorBackground.reconstructionData.enabled = true;
            colorBackground.reconstructionData.distortedConstruction = true;
            colorBackground.reconstructionData.x = 0;
            colorBackground.reconstructionData.y = 0;

        }

        public override void Draw(Canvas canvas, double delta)
        {
            colorBackground.UpdateAndDraw(canvas, delta);

            foreach (Star star in stars)
            {
                star.draw(canvas, delta);
            }
            
            witch.UpdateAndDraw(canvas, delta);

        }

        public override void Update(double delta)
        {
            foreach (Star star in stars)
            {
                star.update(delta);
            }

            // Respawn is checked only on frames where sync 6 is reported, and only for stars that
            // are both off screen and still allowed to respawn.
            if (SyncManager.QuerySync(6))
            {
                foreach (Star star in stars)
                {
                    if (star.isBelowScreen() && star.enableRespawn)
                    {
                        star.init(0, 0);
                    }
                }
            }


            // The rise phase: the witch climbs only after 63 s and stops for good once its Y
            // passes 0.
            if (!moveToCenterDone)
            {
                if (MusicManager.GetSongPositionInSeconds() > 63)
                {
                    witchPos.Y += 50*delta;
                }
                if (witchPos.Y > 0)
                {
                    moveToCenterDone = true;
                }
            }

            // This condition stays true on every frame after 75 s, so the fade call and the
            // respawn shutoff repeat each frame.
            if (MusicManager.GetSongPositionInSeconds() > 75)
            {
                witchPos.Y += 150 * delta;
                colorBackground.reconstructionData.enabled = false;
                colorBackground.FadeToBlack(3);
                foreach (Star star in stars)
                {
                    star.enableRespawn = false;
                }
            }

            // The wave effect is applied around witchPos on every frame, which also places the
            // witch there.
            witch.WaveEffectOffset(witchPos, delta, 19, 100, 2);
        }

    }
}
