/*
 * Line segment drawn on a Jypeli Canvas that keeps its construction endpoints and color as a
 * baseline. The public p1, p2 and color can be changed freely. Identity or IdentityColorAlso then
 * resets them to the baseline.
 */
using Jypeli;

namespace Harkkatyo.src.Components
{
    public class Line  
    {
        public Color color;
        public Vec2 p1, p2; // start and end
        public Color colorId;
        /// <summary>
        /// These are private and set only by the constructors, so Identity always restores the
        /// constructor's endpoints.
        /// </summary>
        private Vec2 p1Id, p2Id;
        public int fadingSpeed = 2;

        public Line(Vec2 _l1, Vec2 _l2, Color color)
        {
            p1Id = _l1;
            p2Id = _l2;
            p1 = p1Id;
            p2 = p2Id;
            colorId = color;
            this.color = colorId;
        }

        public Line(double x1, double y1, double x2, double y2, Color color)
        {
            p1Id.X = x1;
            p1Id.Y = y1;
            p2Id.X = x2;
            p2Id.Y = y2;
            p1 = p1Id;
            p2 = p2Id;
            colorId = color;
            this.color = colorId;
        }


        public void draw(Canvas c)
        {
            // Drawing is skipped unless Tools.IsInsideScreen accepts both endpoints.
            if (Tools.IsInsideScreen(p1, p2))
            {
                c.DrawLine(p1.X, p1.Y, p2.X, p2.Y);
            }
        }

        public void Identity()
        {
            p1 = p1Id;
            p2 = p2Id;
        }

        /// <summary>
        /// Unlike Identity, this also discards any color set through SetColor.
        /// </summary>
        public void IdentityColorAlso()
        {
            p1 = p1Id;
            p2 = p2Id;
            color = colorId;
        }
        public Vec2  Getp1Id()
        {
            return p1Id;
        }
        public Vec2 Getp2Id()
        {
            return p2Id;
        }

        public void SetColor(Color color)
        {
            this.color = color;
        }
      

    }
}
