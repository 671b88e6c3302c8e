/*
 * Scene that spins one line about (−75,−75), its midpoint, by one degree per frame. Every tenth
 * frame a copy goes to FadeDraw with fade speed 5, leaving a fading trail.
 */
using System;
using Jypeli;
using Harkkatyo.src.Components;

namespace Harkkatyo.src.Scenes.Parts
{
    class Rotate2D : Scene
    {
        private Line x;
        private int counter;
        private double sinCounter;

        public override void Init()
        {
            x = new Line(new Vec2(-100, -100), new Vec2(-50, -50), Color.Aqua);
        }

        public override void Draw(Canvas canvas, double delta)
        {
            FadeDraw.UpdateAndDraw(canvas);
            canvas.BrushColor = x.color;
            x.draw(canvas);

        }

        public override void Update(double delta)
        {
            sinCounter += (0.01) * delta;
            counter++;
            // One degree in radians, applied per frame and not scaled by delta.
            double angle = (1.0/360.0)*(2*Math.PI);
            x.p1 = Rotate(x.p1, 1.0 * angle, -75, -75);
            x.p2 = Rotate(x.p2, 1.0 * angle, -75, -75);
            x.color = Color.Aqua;

            if (counter % 10 == 0)
            {
                // FadeDraw's frame-skip setting is static. If another scene enabled it, this add
                // can also be dropped on frames that FadeDraw's own counter rejects.
                FadeDraw.Add(new Line(x.p1, x.p2, x.color), 5);
            }
        }

        public Vec2 Rotate(Vec2 p, double angle, double originx, double originy)
        {
          
            Vec2 res = p;
            p.X -= originx;
            p.Y -= originy;
            // This is the 2D rotation about (originx, originy): shift, rotate, shift back. For
            // example, (−100,−100) turned 90° gives (−50,−100).
            res.X = p.X * Math.Cos(angle) - p.Y * Math.Sin(angle);
            res.Y = p.X * Math.Sin(angle) + p.Y * Math.Cos(angle);
            res.X += originx;
            res.Y += originy;
            return res;
        }

    }
}
