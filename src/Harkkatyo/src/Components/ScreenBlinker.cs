//Jypeli library: 
using Jypeli;
using Harkkatyo.src.Scenes;

namespace Harkkatyo.src.Components
{
	class ScreenBlinker
	{
		private static Timer t = new Timer();
		private static Color bgColor = Color.Black;
		private static uint colorDecrementSpeed = 10;

		/// <summary>
		/// Must run before Blink can fade anything; each further call adds another handler, so the
		/// colour then darkens more than once per tick.
		/// </summary>
		public static void Init()
		{
			t.Timeout += () => DecreaseColor();
			t.Start();
		}
		/// <summary>
		/// Sets the background at once, along with how often and by how much it darkens afterwards.
		/// </summary>
		public static void Blink(Color color, double interval, uint colorDecVal)
		{
			bgColor = color;
			t.Interval = interval;
			colorDecrementSpeed = colorDecVal;
			Tools.backgroundColor = bgColor;
		}
		/// <summary>
		/// Runs on each timer tick, darkening by the current step and pushing the result to
		/// Tools.backgroundColor.
		/// </summary>
		private static void DecreaseColor()
		{
			if (bgColor.RedComponent >= 0 
				&& bgColor.GreenComponent >= 0 
				&& bgColor.GreenComponent >= 0)
			{
				bgColor = Color.Darker(bgColor, (int)colorDecrementSpeed);
				Tools.backgroundColor = bgColor;
			}
		}
	}
}
