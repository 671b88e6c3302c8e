// Stand-in for the Jypeli library's Image: a picture read from a file, decoded by StbImageSharp
// without a graphics device.
using System;
using System.IO;
using StbImageSharp;

namespace Jypeli
{
    public class Image
    {
        private readonly ImageResult picture;

        private Image(ImageResult picture)
        {
            this.picture = picture;
        }

        public int Width
        {
            get { return picture.Width; }
        }

        public int Height
        {
            get { return picture.Height; }
        }

        /// <summary>
        /// The image in the file, or null when the file can't be read as an image.
        /// </summary>
        public static Image FromFile(string path)
        {
            try
            {
                using (FileStream stream = File.OpenRead(path))
                {
                    return new Image(ImageResult.FromStream(stream, ColorComponents.RedGreenBlue));
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The pixels of the area as [row, column], row 0 at the top.
        /// </summary>
        public Color[,] GetData(int x, int y, int width, int height)
        {
            Color[,] data = new Color[height, width];
            for (int row = 0; row < height; row++)
            {
                for (int column = 0; column < width; column++)
                {
                    int i = ((y + row) * picture.Width + x + column) * 3;
                    data[row, column] = new Color(picture.Data[i], picture.Data[i + 1], picture.Data[i + 2]);
                }
            }
            return data;
        }
    }
}
