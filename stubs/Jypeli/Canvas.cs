// Stand-in for the Jypeli library's Canvas: the lines that a frame's Paint draws, in the brush
// colour, in coordinates with the origin at the window's centre, y up and one unit a pixel.
// Game's host hands them on to MonoGame.
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Jypeli
{
    public class Canvas
    {
        internal VertexPositionColor[] vertices = new VertexPositionColor[4096];
        internal int vertexCount;

        public Color BrushColor { get; set; } = Color.White;

        internal Canvas()
        {
        }

        public void DrawLine(double x1, double y1, double x2, double y2)
        {
            if (vertexCount + 2 > vertices.Length)
            {
                Array.Resize(ref vertices, vertices.Length * 2);
            }
            Microsoft.Xna.Framework.Color color = new Microsoft.Xna.Framework.Color(BrushColor.RedComponent, BrushColor.GreenComponent, BrushColor.BlueComponent);
            vertices[vertexCount++] = new VertexPositionColor(new Vector3((float)x1, (float)y1, 0f), color);
            vertices[vertexCount++] = new VertexPositionColor(new Vector3((float)x2, (float)y2, 0f), color);
        }
    }
}
