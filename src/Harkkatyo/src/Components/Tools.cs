/*
 * Static helpers shared by the scenes. They cover a background color that is copied onto the level
 * only when it differs, scene switching through a stored Demo reference, in-place Vec2 and Line
 * arithmetic, a filename extension check, an angle wrap, and screen-bounds tests including a
 * Cohen–Sutherland style integer line clip. The only state is the two static fields.
 * referenceToDemo must be assigned before ChangeScene is used, and a new backgroundColor has no
 * effect until UpdateBackgroundColor next runs.
 */
using System;
using System.Linq;
using System.Text;
using Jypeli;

namespace Harkkatyo.src.Components
{
    static class Tools
    {
        /// <summary>
        /// Any caller may overwrite this. The level only picks up the new value on the next
        /// UpdateBackgroundColor call.
        /// </summary>
        public static Color backgroundColor = new Color(0, 0, 0);
        /// <summary>
        /// ChangeScene dereferences this without a null check, so it has to be set beforehand.
        /// </summary>
        public static Demo referenceToDemo;

        /// <summary>
        /// Updates the level's background color (defined in Harkkatyo.src.Components.Tools)
        /// If background color was changed, otherwise does nothing.
        /// Call this in your Game.Update()
        /// </summary>
        /// <param name="g"></param>
        public static void UpdateBackgroundColor(Game g)
        {
            // Comparing first means the level property is assigned only on frames where the color
            // actually changed.
            if (g.Level.BackgroundColor != backgroundColor)
                g.Level.BackgroundColor = backgroundColor;
        }

         /// <summary>
         /// Changes the scene to a desired scene if it exists by its string identifier (string ID)
         /// </summary>
         /// <param name="ID"></param>
         /// <exception cref="System.ArgumentException"> Thrown when ID is not found as a key in Demo.scenes map or if ID is the same as current scene.</exception>
        public static void ChangeScene(string ID)
        {
            // check if already same
            if (referenceToDemo.getCurrentScene().CompareTo(ID) == 0)
            {
                // Asking for the current scene is only logged. The method returns before the
                // existence check, so this case never throws.
                Console.WriteLine("Warning: Failed to change scene! " + ID + " is already the current scene!");
                return;
            }

            // see if key exist, otherwise throw error
            if(!referenceToDemo.CheckExistanceOfScene(ID)) {
                // The second argument of this ArgumentException is the parameter-name slot, filled
                // here with the method name.
                throw new ArgumentException("Error while changing scene! " + ID + " has not been added as a valid scene identifier. See Demo.Begin() for the added identifiers.", "Tools.ChangeScene()");
            }

            // change scene
            referenceToDemo.setCurrentScene(ID);
            Console.WriteLine("Current scene was changed to: " + ID + " successfully!");
        }

        /// <summary>
        /// Multiply elementwise
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static Vec2 V2Mult(Vec2 left, Vec2 right)
        {
            return new Vec2(left.X * right.X, left.Y * right.Y);
        }

        public static void AddToPoints(Line line, Vec2 v)
        {
            // Line is a reference type here, so both endpoints of the caller's own line move by v.
            line.p1 += v;
            line.p2 += v;
        }

        public static void SubFromPoints(Line line, Vec2 v)
        {
            line.p1 -= v;
            line.p2 -= v;
        }

        public static bool VerifyExtension(string filename, string desiredExtension)
        {
            // Only the text after the last dot is kept, and a leading dot is added back. For
            // example, "moon.png" gives ".png". A name with no dot becomes "." plus the whole
            // name. The comparison is ordinal, so ".PNG" does not match ".png".
            string[] splitted = filename.Split(new char[] { '.' });
            StringBuilder sb = new StringBuilder(splitted[splitted.Length - 1]);
            sb.Insert(0, ".");

            return string.Equals(sb.ToString(), desiredExtension);
        }

        public static bool IsCloseEnough(Vec2 left, Vec2 right, double howClose)
        {
            // Max minus Min is the absolute difference per axis. Each axis must be strictly under
            // howClose. For example, (10,5) against (12,9) with howClose 3 gives diffX 2, which
            // passes, and diffY 4, which fails, so the result is false.
            double diffX = Math.Max(left.X, right.X) - Math.Min(left.X, right.X);
            double diffY = Math.Max(left.Y, right.Y) - Math.Min(left.Y, right.Y);

            if (diffX > -howClose && diffX < howClose && diffY > -howClose && diffY < howClose)
                return true;

            return false;
        }

        public static double SetAngle(double angle)
        {
            double piX2 = Math.PI * 2.0;
            // Only one turn of 2π is added or removed. Inputs within one turn of the range come
            // back in [0, 2π]: 7.0 becomes about 0.717 and −1.0 about 5.283. Exactly 2π is left
            // unchanged because the test is strict.
            if (angle > piX2)
                angle -= piX2;
            if (angle < 0.0)
                angle += piX2;

            return angle;
        }

        /// <summary>
        /// True: Inside screen
        /// False: Outside screen
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static bool IsInsideScreen(Vec2 left, Vec2 right)
        {
            // A false result needs both endpoints beyond the same edge. A segment whose ends lie
            // on opposite sides of the screen still counts as inside even if it never crosses it.
            if (left.X < Demo.LEFT_EDGE && right.X < Demo.LEFT_EDGE)
                return false;
            if (left.X > Demo.RIGHT_EDGE && right.X > Demo.RIGHT_EDGE)
                return false;

            if (left.Y > Demo.TOP_EDGE && right.Y > Demo.TOP_EDGE)
                return false;
            if (left.Y < Demo.BOTTOM_EDGE && right.Y < Demo.BOTTOM_EDGE)
                return false;

            return true;
        }

        /*
         * Implementation of the Cohen-Sutherland algorithm
         * for clipping lines against boundaries of the screen.
         * Visit http://rosettacode.org/wiki/Cohen-Sutherland_line_clipping
         */
        #region CohenSutherland
        public static int findRegion(int x, int y)
        {
            // Outcode bits are 1 for top, 2 for bottom, 4 for right and 8 for left, and 0 means
            // inside. Top and right use >=, so a point lying exactly on TOP_EDGE or RIGHT_EDGE is
            // coded as outside.
            int region = 0;
            if (y >= Demo.TOP_EDGE)
                region |= 1;
            else if (y < Demo.BOTTOM_EDGE)
                region |= 2;
            if (x >= Demo.RIGHT_EDGE)
                region |= 4;
            else if (x < Demo.LEFT_EDGE)
                region |= 8;
            return region;
        }
        public static bool ClipLine(int x1, int y1, int x2, int y2,
                             out int x3, out int y3, out int x4, out int y4)
        {
            int region1, region2, r;
            bool plot = false;
            bool done = false;

            // Each pass accepts when both codes are 0 and rejects when the codes share a bit.
            // Otherwise it moves one outside endpoint onto a boundary and re-codes it, repeating
            // until accept or reject.
            region1 = findRegion(x1, y1);
            region2 = findRegion(x2, y2);

            // trivial reject and accept
            do
            {
                if ((region1 | region2) == 0)
                {
                    plot = true;
                    done = true;

                }
                else if ((region1 & region2) > 0)
                {
                    done = true;

                }
                else
                {
                    int xnew, ynew, tmp;

                    // calculate intercept
                    r = region1 > 0 ? region1 : region2;
                    // r is the code of an endpoint that lies outside. Its bits are handled in the
                    // order top, bottom, right, left, one boundary per pass, so a corner point
                    // takes two passes.
                    if ((r & 1) == 1)     // top
                    {
                        tmp = y2 - y1;
                        // The intercept comes from similar triangles in integer math, x1 +
                        // dx·(edge − y1)/dy, which truncates. For example, a segment (0,0)–(10,20)
                        // cut at y = 15 gives 150/20 = 7. The zero check covers horizontal
                        // segments.
                        if (tmp != 0)
                            xnew = x1 + (x2 - x1) * (Demo.TOP_EDGE - y1) / tmp;
                        else
                            xnew = x1;
                        ynew = 239;
                    }
                    else if ((r & 2) == 2)            // bottom
                    {
                        tmp = y2 - y1;
                        if (tmp != 0)
                            xnew = x1 + (x2 - x1) * (Demo.BOTTOM_EDGE - y1) / tmp;
                        else
                            xnew = x1;
                        ynew = Demo.BOTTOM_EDGE;

                    }
                    else if ((r & 4) == 4)            // right
                    {
                        tmp = x2 - x1;
                        if (tmp != 0)
                            ynew = y1 + (y2 - y1) * (Demo.RIGHT_EDGE - x1) / tmp;
                        else
                            ynew = y1;
                        xnew = 299;
                    }
                    else                     // left
                    {
                        tmp = x2 - x1;
                        if (tmp != 0)
                            ynew = y1 + (y2 - y1) * (Demo.LEFT_EDGE - x1) / tmp;
                        else
                            ynew = y1;
                        xnew = Demo.LEFT_EDGE;
                    }


                    //  replace point outside test region with new point
                    if (r == region1)
                    {
                        // r can equal region1 only when it came from endpoint 1, since r is taken
                        // from region2 only when region1 is 0. The replaced endpoint is re-coded
                        // so the next pass tests the shortened segment.
                        x1 = xnew;
                        y1 = ynew;
                        region1 = findRegion(x1, y1);
                    }
                    else
                    {
                        x2 = xnew;
                        y2 = ynew;
                        region2 = findRegion(x2, y2);
                    }


                }
            } while (!done);


            if (plot)
            {
                x3 = x1; x4 = x2; y3 = y1; y4 = y2;
                return (true);
            }

            // Out parameters must be assigned on every path, so a rejected line gets zeros along
            // with the false result.
            x3 = x4 = y3 = y4 = 0;
            return false;
        }
        #endregion

    }
}
