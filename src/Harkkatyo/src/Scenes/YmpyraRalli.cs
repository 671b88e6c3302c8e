/*
 * Shows a large jittering circle at the bottom edge and a drop-shaped LineSprite that swings
 * sideways on a sine. Sync channels print to the console, and channel 15 toggles whether the
 * sprite's lines fly apart. This Pallo is a struct, separate from the class of the same name in
 * Scenes.Parts; it builds its outline once and shifts it a little further each frame.
 */
using Harkkatyo.src.Components;
using Jypeli;
using System;
using System.Collections.Generic;

namespace Harkkatyo.src.Scenes
{
    class YmpyraRalli : YoloScene
    {
        /// <summary>
        /// Static phase for the sideways swing, shared by every YmpyraRalli instance and kept
        /// between runs of the scene.
        /// </summary>
        private static double si = 0.01;

        ProgramTiming Time = new ProgramTiming();
        double t;
        Pallo ball;
        LineSprite test1;

        public override void Init()
        {
            // A circle centered at (0, -240), on the bottom edge, with radius 70.
            ball = new Pallo(0, Demo.BOTTOM_EDGE, 70, 1);
            test1 = new LineSprite("drop.png");
            test1.MoveSpriteTo(0, 0);
            // Random headings are set only here, so later toggles reuse them.
            test1.RandomizeAngleAndSetMagnitude(3);
            /* syncs timers etc. to the beginning of music playback */
            Time.Restart();
            t = Time.GetCurrentTime();
        }
        public override void Draw(Canvas canvas, double delta)
        {
            FadeDraw.UpdateAndDraw(canvas);
            ball.Draw(canvas, delta);
            test1.UpdateAndDraw(canvas, delta);
        }
        public override void Update(double delta)
        {
            si += 0.4 * delta;
            
            if (!test1.enableAngularMovement)
            {
                // Only while the lines are not flying, the sprite is placed at x = 200 * sin(si),
                // between -200 and 200; si grows by 0.4 per unit of delta, so one full swing takes
                // 2π / 0.4 ≈ 15.7 units.
                test1.MoveSpriteTo(Math.Sin(si) * 200, 0);
            }

            /* syncs sync calls made in syncdata to actual music */
            if (SyncManager.QuerySync(18))
            {
                Console.WriteLine("ARP");
            }

            if (SyncManager.QuerySync(15))
            {
                test1.enableAngularMovement = !test1.enableAngularMovement;
                // Each toggle first calls ReconstructLinesImmediately, so both starting and
                // stopping the flight begin from the lines' Identity positions.
                test1.ReconstructLinesImmediately();
                Console.WriteLine("SNAREE!!");
                ScreenBlinker.Blink(Color.BrightGreen, 0.02, 30);
            }
        }
    }

    public struct Pallo
    {
        public Random rand;
        /// <summary>
        /// Rises by 0.1 * d for each line drawn; because ball is a struct held in a field, these
        /// changes stay with the scene's copy.
        /// </summary>
        public double jiggle;
        public List<Line> lines;
        public static int delay = 0;

        public Pallo(double xOffset,double yOffset, double r, double off = 1)
        {
            rand = new Random(47234);
            double recalcTrig = 40.0;
            jiggle = 0.01;

            double angle = Math.PI / recalcTrig;
            lines = new List<Line>();


            double xc = Math.Cos(0 * off) * r;
            double yc = Math.Sin(0 * off) * r;
            double x = Math.Cos(0 * off) * r;
            double y = Math.Sin(0 * off) * r;
            // Makes 160 segments of π/40 each, 4π in all, so the outline is traced twice.
            for (uint i = 1; i < (recalcTrig * 4 + 1); ++i)
            {

                xc = Math.Cos((i - 1) * angle) * r;
                yc = Math.Sin((i - 1) * angle) * r;
                x = Math.Cos(i * angle) * r;
                y = Math.Sin(i * angle) * r;


                Color col2 = Color.Aqua;



                lines.Add(new Line(xc + xOffset, yc + yOffset, x + xOffset, y + yOffset, col2));
            }
        }

        public void Draw(Canvas c, double d)
        {
            delay++;

            for (int i = 0; i < lines.Count; i++)
            {
                jiggle += 0.1 * d;
                // Offsets are added to the current positions and never reset, so the circle keeps
                // wandering along the accumulated cos and sin steps of up to 5 units each.
                lines[i].p1.X += Math.Cos(jiggle / 4) * 5;
                lines[i].p2.X += Math.Cos(jiggle / 4) * 5;
                lines[i].p1.Y += Math.Sin(jiggle / 7) * 5;
                lines[i].p2.Y += Math.Sin(jiggle / 7) * 5;

                c.BrushColor = lines[i].color;
                lines[i].draw(c);

                // delay advances once per Draw call, so every segment gets a trail copy on every
                // third call.
                if (delay % 3 == 0)
                {
                    FadeDraw.Add(new Line(lines[i].p1, lines[i].p2, lines[i].color), 5);
                }
            }
        }

    }
}
