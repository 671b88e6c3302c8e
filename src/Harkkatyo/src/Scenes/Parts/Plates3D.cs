/*
 * 3D scene of spinning ring models flying toward the camera over a starfield, with a moon sprite
 * in the top-left corner. Init builds 16 plates and 121 stars. Update advances the stars, which
 * fall and then drift outward, and the plates, which move in Z, brighten as they near, and respawn
 * with a random color. Draw renders FadeDraw trails, then the stars, then only the plates closer
 * than SPAWN_DISTANCE. The nested SkyStar and Plate classes belong to this scene only, and Plate
 * reads the outer SPAWN_DISTANCE for both its respawn depth and its brightness scale.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jypeli;
using Harkkatyo.src.Components;
using MathHelper = Microsoft.Xna.Framework.MathHelper;
using Vector3 = Microsoft.Xna.Framework.Vector3;

namespace Harkkatyo.src.Scenes.Parts
{
    class Plates3D : Scene
    {
        #region class parameters

        /// <summary>
        /// The far limit does three jobs: it is the respawn depth, the draw cutoff and the divisor
        /// for plate brightness.
        /// </summary>
        private const int SPAWN_DISTANCE = 70;
        private const int NUM_PLATES = 15;
        private const int NUM_STARS = 120;
        private const int firstSpawnDistance = 60;

        private Render3D render3D;
        private List<Plate> plates;
        private LineSprite moon;
        private List<SkyStar> stars;
        private double sinup;
        private double offset;

        private Model3D pyramid = new Model3D();
        private bool dir = true;
        private double forceup = 0.3;
        private double gravity = -9.81;

        #endregion

        /// <summary>
        /// Initializer
        /// </summary>
        public override void Init()
        {
            // init renderer
            render3D = new Render3D();
            render3D.Init(new Vector3(0f, 0f, -1f), (float)((1.0 / 8.0) * 2.0 * Math.PI), -1f);

            plates = new List<Plate>();

            double angle = 0.0;
            double angleScale = 3.0;
            // i runs 0 to 15 inclusive, giving 16 plates. Angles 0, 15, … 225 degrees times
            // angleScale 3 give 0 to 675°, so the unit-circle positions wrap almost twice. Depth
            // 60 + 3i spreads them from 60 to 105, and those beyond 70 stay hidden until they move
            // in.
            for (int i = 0; i <= NUM_PLATES; i++)
            {
                double xPos = Math.Cos(MathHelper.ToRadians((float)angle) * angleScale);
                double yPos = Math.Sin(MathHelper.ToRadians((float)angle) * angleScale);
                plates.Add(new Plate(xPos, yPos, firstSpawnDistance + i * 3));
                angle += 15.0;
            }

            moon = new LineSprite("moon.png");
            // Half the image size plus a 20-unit margin puts the sprite's center so its edges sit
            // 20 units in from the left and top edges.
            moon.MoveSpriteTo(Demo.LEFT_EDGE + moon.ImgDimensions.X / 2.0 + 20.0, Demo.TOP_EDGE - moon.ImgDimensions.Y / 2.0 - 20.0);

            stars = new List<SkyStar>();
            // This builds 121 stars (0 to 120 inclusive). All start at y = 290 with a random x
            // across the screen and a random drop height between −220 and 220.
            for (int i = 0; i <= NUM_STARS; i++)
            {
                stars.Add(new SkyStar(RandomGen.NextInt(Demo.LEFT_EDGE, Demo.RIGHT_EDGE), 290.0, RandomGen.NextInt(-220, 220)));
            }
        }

        /// <summary>
        /// Draw method, called every frame
        /// </summary>
        /// <param name="canvas"></param>
        /// <param name="delta"></param>
        public override void Draw(Canvas canvas, double delta)
        {
            FadeDraw.SetFrameSkip(true, 10);
            FadeDraw.UpdateAndDraw(canvas);

            for (int i = 0; i < stars.Count; i++)
            {
                stars[i].draw(canvas);
            }

            for (int i = 0; i < plates.Count; i++)
            {
                // Plates beyond the cutoff still update every frame but are not drawn.
                if (plates[i].GetZpos() < SPAWN_DISTANCE)
                    plates[i].Draw(canvas, render3D, delta);
            }
        }

        /// <summary>
        /// Update method, called every frame
        /// </summary>
        /// <param name="delta"></param>
        public override void Update(double delta)
        {
            // offset feeds the Y sway in WaveHeadAndLookAtObject.
            sinup += 1.0 * delta;
            offset += 4.0 * delta;

            for (int i = 0; i < stars.Count; i++)
            {
                stars[i].update(delta);
            }

            for (int i = 0; i < plates.Count; i++)
            {
                plates[i].Update(delta);
            }
        }

        private void WaveHeadAndLookAtObject(double objectYPos)
        {
            // The Y sway is 1° by sin(offset). The X tilt is about 3.1° by the sine of the negated
            // object height.
            render3D.WorldRotationY = MathHelper.ToRadians((float)Math.Sin(offset) * 1.0f);
            render3D.WorldRotationX = MathHelper.ToRadians((float)Math.Sin(-objectYPos) * 3.1452f);
        }

        /// <summary>
        /// A star has two phases: it falls until it reaches its drop height, then drifts outward
        /// from the origin, respawning near the center when it leaves the screen.
        /// </summary>
        private class SkyStar
        {
            /// <summary>
            /// This is the upper end of the respawn range; the lower end is the literal −30 in
            /// Zeffect.
            /// </summary>
            public const int starSpawnArea = 30;

            public LineSprite sprite;
            public double xPos;
            public double yPos;
            public double dropPointY;
            public bool useZeffect;
            public double zPos = 40.0;
            public double starSpeed = 4.0;
            public int dropStarsSpeed = 50;

            public SkyStar(double x, double y, double dropPointY)
            {
                xPos = x;
                yPos = y;
                sprite = new LineSprite("skystar.png");
                this.dropPointY = dropPointY;

                // The random value picks one of three grey shades for all of the sprite's lines.
                switch (RandomGen.NextInt(3))
                {
                    case 0:
                        sprite.ChangeColorOfAllLines(Color.White);
                        break;
                    case 1:
                        sprite.ChangeColorOfAllLines(Color.Gray);
                        break;
                    case 2:
                        sprite.ChangeColorOfAllLines(Color.AshGray);
                        break;
                    default:
                        break;
                }
            }

            public void update(double delta)
            {
                if (useZeffect)
                    Zeffect(delta);
                else
                    DropStar(delta);

                // The position is applied after the phase update on each call.
                sprite.MoveSpriteTo(xPos, yPos);
            }

            /// <summary>
            /// Drops the star until it reaches its drop point, then switches to the depth effect
            /// </summary>
            /// <param name="delta"></param>
            public void DropStar(double delta)
            {
                // The star falls at 50 units per second; from 290 to a drop height of 40 takes 5
                // seconds. Nothing sets useZeffect back to false, so the switch is one-way.
                if (yPos > dropPointY)
                {
                    yPos -= dropStarsSpeed * delta;
                    return;
                }
                useZeffect = true;
            }

            /// <summary>
            /// Moves the star away from the center, respawns it near the center when it leaves the screen
            /// </summary>
            /// <param name="delta"></param>
            public void Zeffect(double delta)
            {
                // Each axis grows in proportion to its own distance from the origin. With zPos 40
                // and starSpeed 4 the rate is 0.1 × position per second, so x = 100 moves out 10
                // units per second and speeds up as it goes. A coordinate of exactly 0 never
                // moves.
                xPos += xPos / zPos * delta * starSpeed;
                yPos += yPos / zPos * delta * starSpeed;

                // Each axis respawns on its own, to a random value between −30 and starSpawnArea,
                // once it is off screen.
                if (xPos < Demo.LEFT_EDGE || xPos > Demo.RIGHT_EDGE)
                    xPos = RandomGen.NextInt(-30, starSpawnArea);
                if (yPos < Demo.BOTTOM_EDGE || yPos > Demo.TOP_EDGE)
                    yPos = RandomGen.NextInt(-30, starSpawnArea);
            }

            public void draw(Canvas canvas)
            {
                // The sprite update always receives 1.0 instead of frame time.
                sprite.UpdateAndDraw(canvas, 1.0);
            }
        }

        private class Plate
        {
            private Model3D model;
            private Color origColor;
            /// <summary>
            /// This counter is shared by every Plate and is never reset, so successive
            /// constructions take colors in list order. With 16 plates and 10 colors, the last six
            /// start over at Red.
            /// </summary>
            private static int colorCounter;
            private double sinJig;

            public double zMovementSpeed = 4.0;
            public Color[] colors = new Color[] { Color.Red, Color.RosePink, Color.Aqua, Color.LightGreen, Color.Lime,
                                                  Color.Orange, Color.Mint, Color.Purple, Color.Yellow, Color.YellowGreen };

            public Plate(double xPos, double yPos, double zPos)
            {
                model = new Model3D();
                model.LoadModel("roundo.obj");
                model.TranslationX = xPos;
                model.TranslationY = yPos;
                model.TranslationZ = zPos;
                model.Scale = 0.2;
                init();
            }

            public void init()
            {
                // The plate starts black; the first Update replaces this with origColor scaled by
                // depth.
                model.ModelColor = Color.Black;
                origColor = colors[colorCounter];
                colorCounter++;
                if (colorCounter >= colors.Length)
                    colorCounter = 0;
            }

            public double GetZpos()
            {
                return model.TranslationZ;
            }

            public void Update(double delta)
            {
                // the closer the plate is, the brighter its color
                double brightness = 1.0 - model.TranslationZ / SPAWN_DISTANCE;
                Color c = origColor;
                // Brightness is 1 − z/70. At z = 35 each channel is halved, so 255 becomes 127
                // after the byte cast truncates. Near z = 0 the plate is close to full color.
                c.RedComponent = (byte)(c.RedComponent * brightness);
                c.GreenComponent = (byte)(c.GreenComponent * brightness);
                c.BlueComponent = (byte)(c.BlueComponent * brightness);
                model.ModelColor = c;

                model.TranslationZ -= zMovementSpeed * delta;
                model.RotationZ += 3.0 * delta;
                model.RotationY += 1.0 * delta;
                model.RotationX += 4.0 * delta;

                if (model.TranslationZ < 0.0)
                {
                    model.ModelColor = Color.Black;
                    // Passing behind the camera resets the plate to the far limit, where
                    // brightness is 0, with a new random color. It therefore fades in again as it
                    // approaches.
                    model.TranslationZ = SPAWN_DISTANCE;
                    origColor = RandomGen.NextColor();
                }
            }

            public void Draw(Canvas canvas, Render3D render3D, double delta)
            {
                model.Draw(canvas, render3D);
            }
        }
    }
}
