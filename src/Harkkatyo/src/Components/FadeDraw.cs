using System.Collections.Generic;
using Jypeli;

namespace Harkkatyo.src.Components
{
    public static class FadeDraw
    {
        #region class parameters

        private static List<Line> stack = new List<Line>();
        private static int frameSkip = 1;                // static so frameCount can be used without creating class instances
        private static uint frameCounter = 0;
        private static bool useFrameSkip = false;

        #endregion

        /// <summary>
        /// Adds a line for fadedrawing
        /// </summary>
        /// <param name="l"></param>
        /// <param name="fadeSpeed"></param>
        public static void Add(Line l, int fadeSpeed)
        {
            // SetFrameSkip stores any value, so this clamp keeps the modulo below from dividing by
            // zero or going negative.
            if (frameSkip < 1)
                frameSkip = 1;
            // With frame skip on, only frames whose counter is a multiple of frameSkip accept a
            // line; others are dropped silently. For example, frameSkip 10 accepts frames 0, 10,
            // 20.
            if (frameCounter % frameSkip != 0 && useFrameSkip)
                return;

            l.fadingSpeed = fadeSpeed;
            stack.Add(l);
        }

        /// <summary>
        /// Adds a line for fadedrawing, overrides any previous color in the line and sets it to this parameter
        /// </summary>
        /// <param name="l"></param>
        /// <param name="color"></param>
        /// <param name="fadeSpeed"></param>
        public static void Add(Line l, Color color, int fadeSpeed)
        {
            if (frameSkip < 1)
                frameSkip = 1;
            if (frameCounter % frameSkip != 0 && useFrameSkip)
                return;

            l.fadingSpeed = fadeSpeed;
            l.color = color;
            stack.Add(l);
        }

        /// <summary>
        /// So you can define how often new lines are created for fadedrawing
        /// </summary>
        /// <param name="use"></param>
        /// <param name="frameskip"></param>
        public static void SetFrameSkip(bool use, int frameskip)
        {
            useFrameSkip = use;
            // Not validated here; values below 1 are clamped on the next Add.
            frameSkip = frameskip;
        }

        /// <summary>
        /// Method that fades the lines drawn in the fading stack and removes the ones that have faded totally.
        /// </summary>
        /// <param name="c"></param>
        public static void UpdateAndDraw(Canvas c)
        {
            frameCounter++;
            // Walks backwards so RemoveAt does not shift entries not yet visited.
            for (int i = stack.Count - 1; i >= 0; i--)
            {
                // Line is a reference type, so the caller's Line object is darkened too.
                stack[i].color = Color.Darker(stack[i].color, stack[i].fadingSpeed);

                // Alpha is ignored; a line is dropped once red, green and blue all reach zero.
                if (stack[i].color.RedComponent <= 0 && stack[i].color.GreenComponent <= 0 && stack[i].color.BlueComponent <= 0)
                {
                    stack.RemoveAt(i);
                }
                else {
                    c.BrushColor = stack[i].color;
                    stack[i].draw(c);
                }
            }
        }

    }
}
