/*
 * A scene that slides the wutte line sprite in from above the top edge, line by line, over a
 * fading trail background, and flashes the screen pink on sync 15. Init starts a timer and
 * computes per-line start times; Update moves the lines by those times against the timer's clock.
 * Draw renders FadeDraw's trail before the sprite, so the sprite sits on top. The file also holds
 * a Star particle that falls with a decaying speed and a Model3D subclass that loads a mesh.
 */
using System;
using System.Collections.Generic;
using Harkkatyo.src.Components;

// Jypeli:
using Jypeli;
// XNA:
using Microsoft.Xna.Framework;
using Color = Jypeli.Color;

namespace Harkkatyo.src.Scenes.Parts
{
	class TestBed : Scene
	{
		private class Star
		{
			private LineSprite img = new LineSprite("star.png");
			private double drop = 2.000002;
			private Vec2 pos;

			public void init(double x, double y)
			{
				img.EnableRotation = true;
				drop = 2;
				pos.X = x;
				pos.Y = y;
				pos.magnitude = RandomGen.NextDouble(1.1, 4.5);
				pos.angle = MathHelper.ToRadians(RandomGen.NextInt(360));
				img.enableAngularMovement = false; 
				img.MoveSpriteTo(-100, -100);
				img.RotationAngle = RandomGen.NextDouble(-4, 4);
			}
			/// <summary>
			/// Each call the speed drops by delta and the star steps along its angle. At the same
			/// time drop falls by 3 * delta and is added to Y as a growing downward pull. Once the
			/// star sinks a full image height below the bottom edge it restarts at the origin.
			/// </summary>
			public void update(double delta)
			{
				img.RotationAngle += 1.0;
				pos.magnitude -= 1 * delta; // kiihtyvyys (hidastuvuus)
				pos.X += Math.Cos(pos.angle) * pos.magnitude;
				pos.Y += Math.Sin(pos.angle) * pos.magnitude;
				drop -= 3 * delta;
				pos.Y += drop;
				img.MoveSpriteTo(pos.X, pos.Y);
				if (pos.Y < Demo.BOTTOM_EDGE - img.ImgDimensions.Y)
				{
					init(0, 0);
				}
			}
			public void draw(Canvas canvas, double delta)
			{
				img.UpdateAndDraw(canvas, delta); 
			}
		}

		private Render3D render3D;
		private LineSprite fungus;
		private LineSprite maisema;

		private List<Star> stars = new List<Star>();
		private LineSprite wutte = new LineSprite("wutte.png");
		double mY = 480.0;
		private static LineSprite starImage = new LineSprite("star.png");

		private Timer t = new Timer();

		private bool dir = true;
		private double forceup = 0.3;
		private double gravity = -9.81;
		private double[] startTimes;

		private class Laatta : Model3D
		{
			private Model3D model;
			private Vector3 pos;
			
			private Laatta(double x, double y, double z)
				: base()
			{
				LoadModel("monkey.obj");
				pos = new Vector3((float)x, (float)y, (float)z);
			}
		}

		private double sinup = 0.0;
		private double offset = 0.0;
		private Model3D pyramid = new Model3D();
		private Model3D monkey = new Model3D();
	
		public override void Init()
		{
			render3D = new Render3D();
			render3D.Init(new Vector3(0, 0, -25.0f), (float)Render3D.ToRadian(45.0), -1.0f);
			t.Start();
			t.Interval = 999.0;
			// Placed one image height above the top edge so the line-by-line move starts from
			// there.
			wutte.MoveSpriteTo(0, Demo.TOP_EDGE + wutte.ImgDimensions.Y);
			startTimes = wutte.GenStartTimes(0.05);
		}
		public override void Draw(Canvas canvas, double delta)
		{
			// The frame skip is set on every draw, before FadeDraw updates.
			FadeDraw.SetFrameSkip(true, 10);
			FadeDraw.UpdateAndDraw(canvas);
			wutte.UpdateAndDraw(canvas, delta);
		}
		public override void Update(double delta)
		{
			wutte.MoveLineToYposLineByLine(startTimes, t.CurrentTime, 0.0, false, 10);
			if (SyncManager.QuerySync(15))
			{
				ScreenBlinker.Blink(Color.HotPink, 0.005, 5);
			}
		}
	}
}
