namespace Harkkatyo.src.Components
{
    /* A point of a Line. As a particle it also has a direction (angle, radians) and a speed (magnitude),
       and it sleeps once it has homed to its place. */
    public struct Vec2
    {
        public double X;
        public double Y;
        public double angle;
        public double magnitude;
        public bool sleep;

        public Vec2(double x, double y)
        {
            X = x;
            Y = y;
        }

        // the point moved by the other one; it stays the same particle
        public static Vec2 operator +(Vec2 left, Vec2 right)
        {
            left.X += right.X;
            left.Y += right.Y;
            return left;
        }

        public static Vec2 operator -(Vec2 left, Vec2 right)
        {
            left.X -= right.X;
            left.Y -= right.Y;
            return left;
        }
    }
}
