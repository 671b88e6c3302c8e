using Harkkatyo.src.Components;
using Jypeli;
using Microsoft.Xna.Framework;
using Xunit;

namespace Harkkatyo.Tests
{
    public class Model3DTests
    {
        [Theory]
        [InlineData("laatta1.obj", 4)]
        [InlineData("ico.obj", 20 * 3)]
        public void FacesDrawTheirEdgesAsLines(string file, int lines)
        {
            Render3D render3D = new Render3D();
            render3D.Init(new Vector3(0f, 0f, -1f), 45f, -1f);
            Model3D model = new Model3D();
            model.LoadModel(file);
            model.TranslationZ = 30.0;
            model.ModelColor = Jypeli.Color.Aqua;
            Canvas canvas = new Canvas();

            model.Draw(canvas, render3D);

            Assert.Equal(lines * 2, canvas.vertexCount);
        }
    }
}
