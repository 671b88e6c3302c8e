/*
 * Measures elapsed time between frames with a Jypeli timer: call Restart once, then each frame
 * GetNewTime followed by CalculateDelta, which leaves the gap since the previous reading in delta.
 */
using Jypeli;
using Microsoft.Xna.Framework;
using Harkkatyo.src.Components;
using Harkkatyo.src.Scenes;

namespace Harkkatyo.src
{
	public class ProgramTiming
	{
		private Timer t = new Timer();
		private double newTime;
		private double currentTime;
		public double delta;

		public void Restart()
		{
			t.Reset();
			t.Start();
			currentTime = t.CurrentTime;
		}
		public double GetCurrentTime()
		{
			return t.CurrentTime;
		}
		public void GetNewTime()
		{
			newTime = t.CurrentTime;
		}
		public void CalculateDelta()
		{
			delta = newTime - currentTime;
			currentTime = newTime;
		}
	}
}
