/*
 * A scene that draws a wobbling aqua circle built from line segments at the bottom edge and leaves
 * a FadeDraw trail behind it. Update stores each frame's delta for Draw to use, switches to
 * YMPYRARALLI once the song passes 10 seconds, and prints a message on sync 12.
 */
using System;
using System.Collections.Generic;
using Harkkatyo.src.Components;

using Jypeli;

namespace Harkkatyo.src.Scenes
{
	internal class YmpyraRalli2 : YoloScene // Ympyrä
	{
		public struct Pallo
		{
			public Random rand;
			public double jiggle;
			public List<Line> lines;

			public static int delay;

			public Pallo(double xOffset, double yOffset, double r, double off = 1.0)
			{
				rand = new Random(47234);

				double pallot = 40;
				jiggle = 0.01;
				double xf = 0, yf = 0;
				double x, y;
				// The step is PI/40 and the loop makes 160 segments, so the circle is traced twice
				// around: 160 * PI/40 = 4 PI.
				double radians = (Math.PI) / pallot;
				lines = new List<Line>();
				xf = Math.Cos(0 * off) * r;
				yf = Math.Sin(0 * off) * r;
				x = Math.Cos(0 * off) * r;
				y = Math.Sin(0 * off) * r;

				for (uint kulma = 1; kulma < (pallot * 4) + 1; kulma++)
				{
					xf = Math.Cos((kulma - 1) * radians) * r;
					yf = Math.Sin((kulma - 1) * radians) * r;
					x = Math.Cos(kulma * radians) * r;
					y = Math.Sin(kulma * radians) * r;
					Color randomColor = Color.Aqua;
					lines.Add(new Line(xf + xOffset, yf + yOffset, x + xOffset, y + yOffset, randomColor));
				}
			}
			/// <summary>
			/// The wobble accumulates: each segment's endpoints move in place by up to 5 units per
			/// call, and jiggle grows by 0.1 * d per segment, about 15.9 * d per call over the 159
			/// segments the loop visits. The static delay counter is shared by every Pallo; on
			/// every third call the segments are copied into FadeDraw.
			/// </summary>
			public void Draw(Canvas c, double d)
			{
				delay++;
				for (int i = 1; i < lines.Count; i++)
				{
					// pallot vantoo... testimielessä
					jiggle += 0.1 * d;
					lines[i].p1.X += Math.Cos(jiggle / 4) * 5;
					lines[i].p2.X += Math.Cos(jiggle / 4) * 5;
					lines[i].p1.Y += Math.Sin(jiggle / 7) * 5;
					lines[i].p2.Y += Math.Sin(jiggle / 7) * 5;
					c.BrushColor = lines[i].color;
					lines[i].draw(c);
					if (delay % 3 == 0)
					{
						FadeDraw.Add(new Line(lines[i].p1, lines[i].p2, lines[i].color), 5);
					}
				}
			}
		}

		/// <summary>
		/// Pallo is a struct held in a field, so ball.Draw changes this stored copy and its jiggle
		/// carries over between frames.
		/// </summary>
		private Pallo ball;

		/// <summary>
		/// Draw uses the delta saved by the last Update; 0.1 covers the time before the first
		/// Update.
		/// </summary>
		double m_delta = 0.1; // hack... see Draw()

		public override void Init()
		{
			ball = new Pallo(0, Demo.BOTTOM_EDGE, 70);
		}
		public override void Draw(Canvas canvas, double delta)
		{
			Tools.backgroundColor = Color.BrownGreen;
			FadeDraw.UpdateAndDraw(canvas);

			ball.Draw(canvas, m_delta);
		}
		public override void Update(double delta)
		{
			m_delta = delta;
			if (MusicManager.GetSongPositionInSeconds() > 10.0)
			{
				Tools.ChangeScene("YMPYRARALLI");
			}
			if (SyncManager.QuerySync(12))
			{
				Console.WriteLine("SNAREEE!!!!!");
			}
		}
	}
}
