/*
 * Checks Model3D's wireframe drawing through Render3D: a model is loaded from an OBJ file, moved
 * along z, projected from a camera and drawn as lines into a fresh Canvas. The tests then count
 * the vertices drawn or compare their x positions, never pixels.
 */
using System;
using System.IO;
using System.Linq;
using Harkkatyo.src.Components;
using Jypeli;
using Microsoft.Xna.Framework;
using Xunit;

namespace Harkkatyo.Tests
{
    public class Model3DTests
    {
        // the field of view that Bouncy3DObject and Plates3D hand to Render3D, in radians
        private const float FieldOfView = (float)(Math.PI / 4.0);

        private static Canvas Draw(string file, Vector3 camera, float fov, double translationZ)
        {
            Render3D render3D = new Render3D();
            render3D.Init(camera, fov, -1f);
            Model3D model = new Model3D();
            model.LoadModel(file);
            model.TranslationZ = translationZ;
            model.ModelColor = Jypeli.Color.Aqua;
            Canvas canvas = new Canvas();
            model.Draw(canvas, render3D);
            return canvas;
        }

        private static float[] Xs(Canvas canvas)
        {
            // Only the first vertexCount entries were written; the rest of the 4096-long array
            // stays zero.
            return canvas.vertices.Take(canvas.vertexCount).Select(v => v.Position.X).ToArray();
        }

        [Theory]
        [InlineData("laatta1.obj", 4)]
        [InlineData("ico.obj", 20 * 3)]
        public void FacesDrawTheirEdgesAsLines(string file, int lines)
        {
            Canvas canvas = Draw(file, new Vector3(0f, 0f, -1f), FieldOfView, 30.0);

            // Each edge is one line of two vertices: a four-sided tile gives 4 lines and 20
            // triangles give 60, because an edge shared by two faces is drawn by both.
            Assert.Equal(lines * 2, canvas.vertexCount);
        }

        [Fact]
        public void AWiderFieldOfViewDrawsTheModelSmaller()
        {
            float narrow = Xs(Draw("ico.obj", new Vector3(0f, 0f, -1f), FieldOfView, 30.0)).Max();
            float wide = Xs(Draw("ico.obj", new Vector3(0f, 0f, -1f), 2f * FieldOfView, 30.0)).Max();

            // Projected size goes with 1 / tan(fov / 2): π/4 gives 1/tan(π/8) ≈ 2.414 and π/2
            // gives 1, so wide / narrow = tan(π/8) ≈ 0.414, checked to three places.
            Assert.Equal(Math.Tan(FieldOfView / 2.0), wide / narrow, 3);
        }

        [Fact]
        public void ACameraAwayFromTheAxisStillLooksAtTheOrigin()
        {
            // ico.obj is symmetric about the origin, where the camera looks
            float[] xs = Xs(Draw("ico.obj", new Vector3(40f, 0f, 0f), FieldOfView, 0.0));

            Assert.Equal(60 * 2, xs.Length);
            // The drawing must be centred: its leftmost and rightmost x cancel to two decimal
            // places.
            Assert.Equal(0.0, xs.Min() + xs.Max(), 2);
        }

        [Fact]
        public void ExportedObjFilesWithTextureCoordinatesNormalsAndSlashesLoadTheSameShape()
        {
            File.WriteAllLines("data/plain-tiles.obj", new[]
            {
                "v -1.0 0.0 -1.0", "v 1.0 0.0 -1.0", "v 1.0 0.0 1.0", "v -1.0 0.0 1.0",
                "f 1 2 3 4", "f 1 2 3",
            });
            File.WriteAllLines("data/exported-tiles.obj", new[]
            {
                "# exported", "v -1.0 0.0 -1.0", "vt 0.0 0.0", "v 1.0 0.0 -1.0", "vt 1.0 0.0", "vn 0.0 1.0 0.0",
                "v 1.0 0.0 1.0", "vt 1.0 1.0", "v -1.0 0.0 1.0", "vt 0.0 1.0",
                "f 1/1/1 2/2/1 3/3/1 4/4/1", "f 1//1 2//1 3//1 ",
            });

            Canvas plain = Draw("plain-tiles.obj", new Vector3(0f, 0f, -1f), FieldOfView, 30.0);
            Canvas exported = Draw("exported-tiles.obj", new Vector3(0f, 0f, -1f), FieldOfView, 30.0);

            Assert.Equal((4 + 3) * 2, exported.vertexCount);
            // Face indices count only v lines, so vt, vn, comments, slashes and the trailing space
            // must not move them; the drawn vertices, positions and colours, must equal the plain
            // file's.
            Assert.Equal(plain.vertices.Take(plain.vertexCount), exported.vertices.Take(exported.vertexCount));
        }
    }
}
