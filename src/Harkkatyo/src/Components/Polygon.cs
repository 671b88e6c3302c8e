/*
 * Holds a polygon as homogeneous Vector4 vertices plus a type tag. The constructor copies the
 * caller's array element by element, so later edits to that array don't reach the polygon.
 */
using Microsoft.Xna.Framework;

namespace Harkkatyo.src.Components
{
    class Polygon
    {
        public Vector4[] vertices = null;
    

        public POLYGON_TYPE type = POLYGON_TYPE.TRIANGLE;

        public Polygon(Vector4[] verts, POLYGON_TYPE type )
        {
            this.type = type;
            vertices = new Vector4[verts.Length];
            for (int i = 0; i < verts.Length; i++)
            {
                vertices[i] = verts[i];
            }
        }

    }
}
