/*
 * Loads a wireframe mesh from a Wavefront .obj file and draws it onto a Jypeli canvas as coloured
 * lines. LoadModel fills the polygon list and the zMin/zMax bounds. Draw rebuilds the model matrix
 * from the scale, rotation and translation properties, asks the Render3D for the combined matrix,
 * and sends each triangle or quad through the edge drawer. The edge drawer projects both
 * endpoints, picks a colour from ModelColor or from depth-based lighting, may hand a copy to
 * FadeDraw, and draws the line. LoadModel must run before Draw or there is nothing to draw.
 */
using System;
using System.IO;
using System.Collections.Generic;

// XNA Framework
using Microsoft.Xna.Framework;

using Jypeli;
using Color = Jypeli.Color;

namespace Harkkatyo.src.Components
{
	class Model3D
	{
		#region members
		//__________________
		// Model - variables
		//
		private List<Polygon> polygons = new List<Polygon>();
		/// <summary>
		/// Rebuilt on every Draw by ConstructModelMatrix; the lighting step also reads its M33
		/// entry.
		/// </summary>
		private Matrix modelMatrix = new Matrix();
		private Vector3 rotation = new Vector3();
		private Vector3 translation = new Vector3();
		/// <summary>
		/// Each light channel has two modes: a negative value makes that channel follow the
		/// polygon's depth, while zero or more is used as a fixed byte value, so the default 0
		/// gives a dark channel.
		/// </summary>
		public int RedLight { get; set; }
		public int GreenLight { get; set; }
		public int BlueLight { get; set; }
		/// <summary>
		/// avgZpos carries the current polygon's depth from RenderQuad or RenderTriangle to the
		/// edges it draws; zMin and zMax bound the loaded vertex values and start at 0, so their
		/// range always includes zero.
		/// </summary>
		private double avgZpos = 0.0, zMax = 0.0, zMin = 0.0;
		private double scale = 1.0;
		public Color ModelColor { get; set; }
		public Color FadeDrawColor { get; set; }

		private bool useFadeDraw = false;
		private int fadeDrawFadingSpeed = 5;
		private bool useLightningEffect = false;
		/// <summary>
		/// When this and fade drawing are both on under lighting, fade copies take the lit colour
		/// instead of FadeDrawColor.
		/// </summary>
		private bool overrideFadeDrawWithLightningEffect = false;
		
		public bool OverrideFadeDrawWithLightningEffect
		{
			get { return overrideFadeDrawWithLightningEffect; }
			set { overrideFadeDrawWithLightningEffect = value; }
		}
		public bool UseFadeDraw
		{
			get { return useFadeDraw; }
			set { useFadeDraw = value; }
		}
		public bool UseLightningEffect
		{
			get { return useLightningEffect; }
			set { useLightningEffect = value; }
		}
		public int FadeDrawFadingSpeed
		{
			get { return fadeDrawFadingSpeed; }
			set { fadeDrawFadingSpeed = value; }
		}

		#endregion // members

		#region methods
		//_________________________
		//
		//_____Model - functions
		//
		public double Scale
		{
			get
			{
				return scale;
			}
			set
			{
				scale = value;
			}
		}
		public double RotationX
		{
			get
			{
				return rotation.X;
			}
			set
			{
				rotation.X = (float)value;
			}
		}
		public double RotationY
		{
			get
			{
				return rotation.Y;
			}
			set
			{
				rotation.Y = (float)value;
			}
		}
		public double RotationZ
		{
			get
			{
				return rotation.Z;
			}
			set
			{
				rotation.Z = (float)value;
			}
		}
		public double TranslationX
		{
			get
			{
				return translation.X;
			}
			set
			{
				translation.X = (float)value;
			}
		}
		public double TranslationY
		{
			get
			{
				return translation.Y;
			}
			set
			{
				translation.Y = (float)value;
			}
		}
		public double TranslationZ
		{
			get
			{
				return translation.Z;
			}
			set
			{
				translation.Z = (float)value;
			}
		}
	
		/// <summary>
		/// Throws if the renderer isn't initialized. The model matrix is rebuilt first, so property
		/// changes made since the last frame take effect now; polygons of any type other than
		/// TRIANGLE or QUAD are skipped.
		/// </summary>
		public virtual void Draw(Canvas canvas, Render3D renderer)
		{
			if (!renderer.Initialized)
			{
				throw new ArgumentException("Current renderer (Render3D) has not been initialized. This will result to blank screen!", "@ Model3D.Draw");
			}

			ConstructModelMatrix();

			Matrix finalMatrix = renderer.ConstructFinalMatrix(modelMatrix);

			foreach (Polygon p in polygons)
			{
				// Determine polygon type (quad, triangle, whatever...)
				if (p.type == POLYGON_TYPE.TRIANGLE)
				{
					RenderTriangle(p, finalMatrix, canvas);
				}
				else if (p.type == POLYGON_TYPE.QUAD)
				{
					RenderQuad(p, finalMatrix, canvas);
				}
			}
		}
		/// <summary>
		/// Draws the edges 0-1, 1-2, 2-3 and 3-0. The lighting depth is the mean of the vertex Z
		/// values, each scaled by M33 only. It is set before the edges because
		/// PerspectiveDivisionAndDraw reads it from the field; with lighting off avgZpos keeps its
		/// last value and goes unused.
		/// </summary>
		private void RenderQuad(Polygon polygon, Matrix finalMatrix, Canvas canvas)
		{
			if (useLightningEffect)
			{
				avgZpos = polygon.vertices[0].Z * modelMatrix.M33 + polygon.vertices[1].Z * modelMatrix.M33 + polygon.vertices[2].Z * modelMatrix.M33 + polygon.vertices[3].Z * modelMatrix.M33;
				avgZpos = avgZpos * 0.25;
			}
			Vector4 p0 = Render3D.Multiply(polygon.vertices[0], finalMatrix);
			Vector4 p1 = Render3D.Multiply(polygon.vertices[1], finalMatrix);
			Vector4 p2 = Render3D.Multiply(polygon.vertices[2], finalMatrix);
			Vector4 p3 = Render3D.Multiply(polygon.vertices[3], finalMatrix);

			PerspectiveDivisionAndDraw(p0, p1, canvas, -1f);
			PerspectiveDivisionAndDraw(p1, p2, canvas, -1f);
			PerspectiveDivisionAndDraw(p2, p3, canvas, -1f);
			PerspectiveDivisionAndDraw(p3, p0, canvas, -1f);
		}
		/// <summary>
		/// Same steps as RenderQuad for three vertices; the mean multiplies by a float constant
		/// near one third.
		/// </summary>
		private void RenderTriangle(Polygon polygon, Matrix finalMatrix, Canvas canvas)
		{
			if (useLightningEffect)
			{
				avgZpos = polygon.vertices[0].Z * modelMatrix.M33 + polygon.vertices[1].Z * modelMatrix.M33 + polygon.vertices[2].Z * modelMatrix.M33;
				avgZpos = avgZpos * 0.3333333333333333333333333333333f;
			}
			Vector4 p0 = Render3D.Multiply(polygon.vertices[0], finalMatrix);
			Vector4 p1 = Render3D.Multiply(polygon.vertices[1], finalMatrix);
			Vector4 p2 = Render3D.Multiply(polygon.vertices[2], finalMatrix);
			
			PerspectiveDivisionAndDraw(p0, p1, canvas, -1f);
			PerspectiveDivisionAndDraw(p1, p2, canvas, -1f);
			PerspectiveDivisionAndDraw(p2, p0, canvas, -1f);
		}
		/// <summary>
		/// An edge is dropped whole when either endpoint has W at or below nearClip, with no
		/// partial clipping. Otherwise X and Y are divided by W and scaled to the screen: X = 0.5
		/// with W = 10 becomes 0.5 * Demo.WIDTH / 10 * 2 = 0.1 * Demo.WIDTH.
		/// </summary>
		private void PerspectiveDivisionAndDraw(Vector4 vec1, Vector4 vec2, Canvas canvas, float nearClip = -1f)
		{
			if (vec1.W <= nearClip || vec2.W <= nearClip)
			{
				return;
			}

			vec1.X = vec1.X * Demo.WIDTH / vec1.W * 2f;
			vec1.Y = vec1.Y * Demo.HEIGHT / vec1.W * 2f;
			vec2.X = vec2.X * Demo.WIDTH / vec2.W * 2f;
			vec2.Y = vec2.Y * Demo.HEIGHT / vec2.W * 2f;

			Line line;
			Color finalColor = Color.Black;
			// Each channel comes either from depth or from its fixed light value; the (byte) casts
			// are unchecked, so a light value of 300 becomes 44.
			if (useLightningEffect)
			{
				if (RedLight < 0)
				{
					finalColor.RedComponent = ConvertLocalZPosToColor(avgZpos);
				}
				else
				{
					finalColor.RedComponent = (byte)RedLight;
				}
				if (GreenLight < 0) 
				{
					finalColor.GreenComponent = ConvertLocalZPosToColor(avgZpos);
				}
				else
				{
					finalColor.GreenComponent = (byte)GreenLight;
				}
				if (BlueLight < 0)
				{
					finalColor.BlueComponent = ConvertLocalZPosToColor(avgZpos);
				}
				else
				{
					finalColor.BlueComponent = (byte)BlueLight;
				}
				line = new Line(new Vec2(vec1.X, vec1.Y), new Vec2(vec2.X, vec2.Y), finalColor);
				// The fade copy takes the lit colour when the override is on, otherwise
				// FadeDrawColor.
				if (useFadeDraw && overrideFadeDrawWithLightningEffect)
				{
					FadeDraw.Add(new Line(new Vec2(vec1.X, vec1.Y), new Vec2(vec2.X, vec2.Y), Color.Aqua), finalColor, FadeDrawFadingSpeed);
				}
				else if (useFadeDraw && !overrideFadeDrawWithLightningEffect)
				{
					FadeDraw.Add(new Line(new Vec2(vec1.X, vec1.Y), new Vec2(vec2.X, vec2.Y), Color.Aqua), FadeDrawColor, FadeDrawFadingSpeed);
				}
			}
			else
			{
				line = new Line(new Vec2(vec1.X, vec1.Y), new Vec2(vec2.X, vec2.Y), ModelColor);
				
				if (useFadeDraw)
				{
					FadeDraw.Add(new Line(new Vec2(vec1.X, vec1.Y), new Vec2(vec2.X, vec2.Y), Color.Aqua), FadeDrawColor, FadeDrawFadingSpeed);
				}
			}

			// This message is printed for every edge drawn while the combination holds.
			if (overrideFadeDrawWithLightningEffect && !useFadeDraw)
			{
				Console.WriteLine("Warning! 'useLocalFadingForFadeDraw == true' , but 'useFadeDraw == false'");
			}

			// The canvas brush colour stays set to this line's colour after the call.
			canvas.BrushColor = line.color;
			line.draw(canvas);
		}
		// Valon efektiiviin tunkkaava olio eli funktio :) 
		private byte ConvertLocalZPosToColor(double zPos)
		{
			// Maps depth to brightness: zMin..0 goes to 0..0.5 and 0..zMax to 0.5..1, then it is
			// multiplied by 255 and truncated. With zMin = -2 and zPos = -1: 1 - (-1 / -2) = 0.5,
			// halved to 0.25, giving 63. With zMax = 2 and zPos = 1: 1 + 0.5 = 1.5, halved to
			// 0.75, giving 191. Anything outside 0..1 is clamped first.
			if (zPos < 0.0)
			{
				zPos = zPos / zMin;
				zPos = 1.0 - zPos;
			}
			else if (zPos >= 0.0)
			{
				zPos = zPos / zMax;
				zPos++;
			}
			zPos = Math.Clamp(zPos * 0.5, 0.0, 1.0);
			return ((byte)(255.0 * zPos));
		}
		/// <summary>
		/// Combines translation, rotation and uniform scale into one matrix, with rotation.Y passed
		/// as yaw, X as pitch and Z as roll. A scale of zero or less only prints a warning; the
		/// matrix is still built.
		/// </summary>
		protected void ConstructModelMatrix()
		{
			if (scale <= 0.0)
			{
				Console.WriteLine("Warning: Mesh's scale is less than 0.0. It means the mesh will be invisible!");
			}
			modelMatrix = Render3D.Translate(translation.X, translation.Y, translation.Z) * Matrix.CreateFromYawPitchRoll(rotation.Y, rotation.X, rotation.Z) * Matrix.CreateScale((float)scale);
		}

		//______________
		// Model loaders
		//
		private void AddTriangle(Vector4[] vertices_3)
		{
			// The length checks keep the vertex count in step with the polygon type, since the
			// render methods index the vertices directly by that count.
			if (vertices_3.Length != 3)
			{
				throw new ArgumentException("Parameter 'Vector4 [] vertices_3' must have lenght of 3!", "TriangleMesh.AddTriangle( Vector4 [] vertices_3 )");
			}
			polygons.Add(new Polygon(vertices_3, POLYGON_TYPE.TRIANGLE));
		}
		private void AddQuad(Vector4[] vertices_4)
		{
			if (vertices_4.Length != 4)
			{
				throw new ArgumentException("Parameter 'Vector4 [] vertices_4' must have lenght of 4!", "TriangleMesh.AddQuad( Vector4 [] vertices_4 )");
			}
			polygons.Add(new Polygon(vertices_4, POLYGON_TYPE.QUAD));
		}

		public void LoadModel(String filename)
		{
			// Anything that isn't an .obj file returns without loading or reporting.
			if (!Tools.VerifyExtension(filename, ".obj"))
			{
				return;
			}

			// The path is taken under the data folder relative to the working directory; a missing
			// file makes File.ReadAllLines throw.
			String[] lines = File.ReadAllLines("data/" + filename);

			Vector4[] vertices;
			List<Vector4> storedVertices = new List<Vector4>();

			// The first pass collects only vertex position lines; the space check at index 1 keeps
			// out other lines that start with 'v'. Parsing uses the en-US culture so a '.' decimal
			// point reads the same on any system, and a field that fails to parse is reported and
			// left as 0.
			foreach (String line in lines)
			{
				if (line.Length == 0)
				{
					continue;
				}
				char lineType = line[0];

				if (lineType.CompareTo('v') == 0 && line[1] == ' ')
				{
					float x, y, z;
					// Splitting on single spaces keeps empty fields, so the coordinates must be
					// separated by exactly one space.
					String[] subLine = line.Split(' ');

					if (Single.TryParse(subLine[1], System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CreateSpecificCulture("en-US"), out x) == false)
					{
						Console.WriteLine("Object data(x) parsing failed!");
					}
					if (Single.TryParse(subLine[2], System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CreateSpecificCulture("en-US"), out y) == false)
					{
						Console.WriteLine("Object data(y) parsing failed!");
					}
					if (Single.TryParse(subLine[3], System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CreateSpecificCulture("en-US"), out z) == false)
					{
						Console.WriteLine("Object data(z) parsing failed!");
					}
					storedVertices.Add(new Vector4(x, y, z, 1.0f));
				}
			}

			// The second pass runs after all vertices are stored, so a face may refer to vertices
			// listed anywhere in the file.
			foreach (String line in lines)
			{
				if (line.Length == 0)
				{
					continue;
				}
				if (line[0].CompareTo('f') == 0)
				{
					bool isQuad = true;
					int [] indices = new int[4];
					// Each token keeps only the text before its first '/', so 'f 1/4/2 3/5/2
					// 7/6/2' yields f, 1, 3, 7, which are just the position indices.
					String[]subLine = Array.ConvertAll(line.Split(new char[] {' '}, StringSplitOptions.RemoveEmptyEntries), index => index.Split('/')[0]);
					int amountOfVertexIndexes = 4;

					if (Int32.TryParse(subLine[1], out indices[0]) == false)
					{
						Console.WriteLine("Object data(y) parsing failed!");
					}
					if (Int32.TryParse(subLine[2], out indices[1]) == false)
					{
						Console.WriteLine("Object data(y) parsing failed!");
					}
					if (Int32.TryParse(subLine[3], out indices[2]) == false)
					{
						Console.WriteLine("Object data(y) parsing failed!");
					}
					// A fifth token makes a quad; tokens after the fifth are ignored.
					if (subLine.Length > 4)
					{
						isQuad = true;
						if (Int32.TryParse(subLine[4], out indices[3]) == false)
						{
							Console.WriteLine("Object data(y) parsing failed!");
						}
					}
					else
					{
						isQuad = false;
					}

					if (isQuad)
					{
						amountOfVertexIndexes = 4;
						vertices = new Vector4[4];
					}
					else
					{
						amountOfVertexIndexes = 3;
						vertices = new Vector4[3];
					}

					for (int i = 0; i < amountOfVertexIndexes; i++) 
					{
						// Face indices are 1-based, so index 1 reads storedVertices[0].
						vertices[i] = storedVertices[indices[i] - 1];
						// The bounds take the largest and smallest of all four components of each
						// face vertex, so with W fixed at 1 zMax is at least 1 once any face is
						// read. They are never reset, so loading a second file widens them.
						if (vertices[i].X > zMax)
						{
							zMax = vertices[i].X;
						}
						if (vertices[i].Y > zMax)
						{
							zMax = vertices[i].Y;
						}
						if (vertices[i].Z > zMax)
						{
							zMax = vertices[i].Z;
						}
						if (vertices[i].W > zMax)
						{
							zMax = vertices[i].W;
						}
						//
						if (vertices[i].X < zMin)
						{
							zMin = vertices[i].X;
						}
						if (vertices[i].Y < zMin)
						{
							zMin = vertices[i].Y;
						}
						if (vertices[i].Z < zMin)
						{
							zMin = vertices[i].Z;
						}
						if (vertices[i].W < zMin)
						{
							zMin = vertices[i].W;
						}
					}

					if (isQuad)
					{
						AddQuad(vertices);
					}
					else
					{
						AddTriangle(vertices);
					}
				}
			}
		}
		#endregion // methods
	}
}
