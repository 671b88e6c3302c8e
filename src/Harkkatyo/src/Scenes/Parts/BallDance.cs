/*
 * Bounces three line-drawn balls across the screen with fading trails, flashes the screen on one
 * sync channel and, on another, enlarges every ball and gives it a new color. Each Pallo keeps its
 * own position, speed and outline lines and moves itself inside Draw, so positions advance only
 * when the scene is drawn. After 24 seconds of song time the floor check is switched off and the
 * balls stop bouncing and keep falling.
 */
using Harkkatyo.src.Components;
using Jypeli;

using System;
using System.Collections.Generic;

namespace Harkkatyo.src.Scenes.Parts
{
    class BallDance : Scene
    {

        const int NUM_BALLS = 3;
        List<Pallo> balls = new List<Pallo>();
        Color[] colorTable = { Color.Aqua, Color.LightGreen, Color.LightPink };
        uint colorTableIndex = 0;

        public override void Init()
        {
            bool dir = true;
            double yHigh = 240;
            double radius = 7;

            for (int i = 0; i < NUM_BALLS; ++i)
            {
                // Arguments are radius, xSpeed, ySpeed and dir: ball i gets radius 10, 20 or 30,
                // horizontal speed 144, 288 or 432 and ySpeed 7, and every ball starts with dir
                // false.
                balls.Add(new Pallo(20 * (i + 1) * 0.5, yHigh * (i + 1) * 0.6, radius, !dir));
            }
        }

        public override void Draw(Canvas canvas, double delta)
        {
            // Trails are drawn first so the balls appear on top of them.
            FadeDraw.UpdateAndDraw(canvas);

            for (int i = 0; i < NUM_BALLS; ++i)
            {
                balls[i].Draw(canvas, delta);
            }
        }

        public override void Update(double delta)
        {

            // Checked on every update; nothing here turns the floor back on once the song passes
            // 24 seconds.
            if (MusicManager.GetSongPositionInSeconds() > 4 * 6)
            {
                // turn off ground
                for (int i = 0; i < NUM_BALLS; ++i)
                {
                    balls[i].disableFloor = true;

                }
            }


            if (SyncManager.QuerySync(6))
            {
                ScreenBlinker.Blink(Color.SkyBlue, 0.005, 5);
            }

            // The table length equals NUM_BALLS, so the index wraps back to 0 on each sync: ball 0
            // always gets Aqua, ball 1 LightGreen and ball 2 LightPink.
            if (SyncManager.QuerySync(24))
            {
                for (int i = 0; i < NUM_BALLS; ++i)
                {
                    Color col = colorTable[colorTableIndex];
                    colorTableIndex++;
                    if (colorTableIndex >= colorTable.Length)
                    {
                        colorTableIndex = 0;
                    }

                    // Grows the ball to 2.5 times its current radius, for example from 10 to 25;
                    // Draw then shrinks it by 6% per frame until it is no longer above
                    // startRadius.
                    balls[i].CreateCircle(balls[i].radius + balls[i].radius * 1.5);
                    balls[i].ChangeColor(col);
                }
            }
        }
    }

    public class Pallo
    {
        public Random rand;
        public List<Line> lines;
        /// <summary>
        /// Static, so all balls share one counter that advances once per ball per frame; with three
        /// balls each ball sees its parity alternate, so each ball leaves a trail every other
        /// frame.
        /// </summary>
        public static int delay = 0;

        public double radius;
        public Vec2 pos;
        public double startRadius;
        public Color ballColor = Color.Aqua;
        bool dir = true;
        /// <summary>
        /// yForce is the vertical step per frame: gravity lowers it by 0.1 on each Draw and
        /// touching the floor resets it to ySpeed.
        /// </summary>
        double xSpeed, ySpeed, yForce = 5;

        public bool disableFloor = false;

        public Pallo(double r, double xSpeed, double ySpeed, bool dir)
        {
            this.dir = dir;
            this.xSpeed = xSpeed;
            this.ySpeed = ySpeed;

            lines = new List<Line>();
            rand = new Random(47234);
            startRadius = r;
            CreateCircle(r);
        }

        public void CreateCircle(double r)
        {
            // recalc the circle
            
            radius = r;


            lines.Clear();

            double recalcTrig = 10;

            double angle = Math.PI / recalcTrig;

            double xc, yc, x, y;
            // Makes 40 segments of π/10 each, 4π in all, so the outline goes round twice; the
            // points are relative to the ball's center.
            for (uint i = 1; i < (recalcTrig * 4 + 1); ++i)
            {
                xc = Math.Cos((i - 1) * angle) * r;
                yc = Math.Sin((i - 1) * angle) * r;
                x = Math.Cos(i * angle) * r;
                y = Math.Sin(i * angle) * r;


                Color col2 = Color.Aqua;



                lines.Add(new Line(xc, yc, x, y, col2));
            }



            // check boundaries
            if (pos.X + radius >= Demo.RIGHT_EDGE)
            {
                // Clamps pos so the resized ball fits inside the right, left and bottom edges; the
                // top is not checked.
                pos.X = Demo.RIGHT_EDGE - radius;
            }

            if (pos.X - radius <= Demo.LEFT_EDGE)
            {
                pos.X = Demo.LEFT_EDGE + radius;
            }

            if (pos.Y - radius <= Demo.BOTTOM_EDGE)
            {
                pos.Y = Demo.BOTTOM_EDGE + radius;
            }
        }

        /// <summary>
        /// Draw uses ballColor for every segment, so this recolors the ball without rebuilding its
        /// lines.
        /// </summary>
        public void ChangeColor(Color col)
        {
            ballColor = col;
        }

        public void Draw(Canvas c, double d)
        {
            delay++;

            if (dir)
            {
                pos.X += xSpeed * d;
            }
            else
            {
                pos.X -= xSpeed * d;
            }

            // Gravity and bounce use fixed per-frame steps that delta does not scale, unlike the
            // horizontal move.
            yForce -= 0.1;
            if (pos.Y < Demo.BOTTOM_EDGE + radius && !disableFloor)
            {
                yForce = ySpeed;
            }
            pos.Y += yForce;



            // The direction flips on every frame the ball is past an edge, not only at the moment
            // it crosses.
            if (pos.X > Demo.RIGHT_EDGE - radius)
            {
                dir = !dir;
            }
            if (pos.X < Demo.LEFT_EDGE + radius)
            {
                dir = !dir;
            }

            if (radius > startRadius)
            {
                // Shrinking from 25 toward a start radius of 10 goes 23.5, 22.09 and so on,
                // stopping at the first value at or below 10, which can be slightly under
                // startRadius.
                CreateCircle(radius * 0.94);
            }

            for (int i = 0; i < lines.Count; i++)
            {
                // Each frame the segment goes through Identity and is then shifted by pos, the
                // ball's center.
                lines[i].Identity();
                lines[i].p1 += pos;
                lines[i].p2 += pos;

                c.BrushColor = ballColor;
                lines[i].draw(c);

                if (delay % 2 == 0)
                {
                    FadeDraw.Add(new Line(lines[i].p1, lines[i].p2, ballColor), 5);
                }
            }
        }

    }
}
