/*
 * Builds the matrices for a small 3D pipeline. Init sets a look-at view matrix from a camera
 * position toward the origin and a perspective projection with aspect ratio 1.
 * ConstructFinalMatrix then rebuilds the world matrix from the translation, rotation and scale
 * properties and returns projection * view * world * model. Init must run before
 * ConstructFinalMatrix; until then, view and projection are all-zero default matrices. The static
 * Multiply treats a Vector4 as a column vector on the right of the matrix, so Translate stores its
 * offset in the fourth column.
 */
using System;
using Microsoft.Xna.Framework;

namespace Harkkatyo.src.Components
{
    class Render3D
    {
        
        /// <summary>
        /// View and projection are written only by Init. finalMatrix changes only through the
        /// FinalMatrix setter and is never computed here.
        /// </summary>
        private Matrix viewMatrix;
        private Matrix projectionMatrix;
        private Matrix finalMatrix;
        private Matrix worldMatrix = Matrix.Identity;
        /// <summary>
        /// Parts of the world transform. They are changed through the double properties below and
        /// folded into worldMatrix on each ConstructFinalMatrix call.
        /// </summary>
        private Vector3 worldTranslation = new Vector3();
        private Vector3 worldRotation = new Vector3();
        private double worldScale = 1.0;

        private double nearClip;
        public double NearClip
        {
            get { return nearClip; }
            private set { nearClip = value; }
        }

        private bool initialized = false;
        public bool Initialized
        {
            get { return initialized; }
            private set { initialized = value; }
        }

        public Matrix FinalMatrix
        {
            get { return finalMatrix; }
            set { finalMatrix = value; }
        }

        public Matrix WorldMatrix
        {
            get { return worldMatrix; }
            private set { worldMatrix = value; }
        }

        public Matrix ViewMatrix
        {
            get { return viewMatrix; }
            private set { viewMatrix = value; }
        }

        public Matrix ProjectionMatrix
        {
            get { return projectionMatrix; }
            private set { projectionMatrix = value; }
        }

        /// <summary>
        /// Angles go straight into CreateFromYawPitchRoll, so they are radians (use ToRadian for
        /// degrees). Y is the yaw, X the pitch and Z the roll.
        /// </summary>
        public double WorldRotationX
        {
            get { return worldRotation.X; }
            set { worldRotation.X = (float)value; }
        }

        public double WorldRotationY
        {
            get { return worldRotation.Y; }
            set { worldRotation.Y = (float)value; }
        }

        public double WorldRotationZ
        {
            get { return worldRotation.Z; }
            set { worldRotation.Z = (float)value; }
        }

        public double WorldTranslationX
        {
            get { return worldTranslation.X; }
            set { worldTranslation.X = (float)value; }
        }

        public double WorldTranslationY
        {
            get { return worldTranslation.Y; }
            set { worldTranslation.Y = (float)value; }
        }

        public double WorldTranslationZ
        {
            get { return worldTranslation.Z; }
            set { worldTranslation.Z = (float)value; }
        }

        /// <summary>
        /// Uniform scale. A value of zero or below only prints a warning; it is still used.
        /// </summary>
        public double WorldScale
        {
            get { return worldScale; }
            set { worldScale = value;  }
        }

        /// <summary>
        /// The camera always looks at the origin with +Y up. projFov is in radians, as
        /// CreatePerspectiveFieldOfView expects, and the aspect ratio is fixed to 1.
        /// </summary>
        public void Init(Vector3 cameraPosition, float projFov, float projNear, float projFar, float nearClip = -1)
        {
            this.nearClip = nearClip;

            worldMatrix = Matrix.Identity;
            viewMatrix = CreateLookAtMatrix(cameraPosition, Vector3.Zero, Vector3.Up);
            CreateProjectionMatrix(projFov, projNear, projFar);

            initialized = true;
        }

        /// <summary>
        /// Same as the other overload, but with the near plane fixed at 1 and the far plane at 100.
        /// </summary>
        public void Init(Vector3 cameraPosition, float projFov, float nearClip = -1)
        {
            this.nearClip = nearClip;

            worldMatrix = Matrix.Identity;
            viewMatrix = CreateLookAtMatrix(cameraPosition, Vector3.Zero, Vector3.Up);
            CreateProjectionMatrix(projFov, 1.0f, 100.0f);

            initialized = true;
        }

        private void CreateProjectionMatrix(float fov, float near, float far)
        {
            projectionMatrix = Matrix.CreatePerspectiveFieldOfView(fov, 1, near, far);
        }


        /// <summary>
        /// The world matrix is rebuilt on every call, so property changes show up on the next call.
        /// Read the product right to left under Multiply's convention: model first, then world,
        /// view and projection.
        /// </summary>
        public Matrix ConstructFinalMatrix(Matrix modelMatrix)
        {
            ConstructWorldMatrix();
            return projectionMatrix*viewMatrix*worldMatrix*modelMatrix;
        }

        private void ConstructWorldMatrix()
        {
            if (worldScale <= 0)
            {
                Console.WriteLine("Warning: worldMatrix's scale is less than 0.0. It will probably mean blank screen!");
            }
            // Applied to a column vector on the right, the vertex is scaled first, then rotated,
            // then translated.
            worldMatrix = Translate(worldTranslation.X,
                                    worldTranslation.Y,
                                    worldTranslation.Z) *
                                    Matrix.CreateFromYawPitchRoll(worldRotation.Y, worldRotation.X, worldRotation.Z) *
                                    Matrix.CreateScale((float)worldScale);
        }



        /// <summary>
        /// Each output component is the dot product of one matrix row with vec, i.e. mat times a
        /// column vector. Example: Translate(2, 0, 0) applied to (1, 1, 1, 1) gives X = 1*1 + 2*1 =
        /// 3, with Y, Z and W unchanged.
        /// </summary>
        public static Vector4 Multiply(Vector4 vec, Matrix mat)
        {
            Vector4 resultant = new Vector4(0.0f);
            resultant.X += (mat.M11 * vec.X);
            resultant.X += (mat.M12 * vec.Y);
            resultant.X += (mat.M13 * vec.Z);
            resultant.X += (mat.M14 * vec.W);

            resultant.Y += (mat.M21 * vec.X);
            resultant.Y += (mat.M22 * vec.Y);
            resultant.Y += (mat.M23 * vec.Z);
            resultant.Y += (mat.M24 * vec.W);

            resultant.Z += (mat.M31 * vec.X);
            resultant.Z += (mat.M32 * vec.Y);
            resultant.Z += (mat.M33 * vec.Z);
            resultant.Z += (mat.M34 * vec.W);

            resultant.W += (mat.M41 * vec.X);
            resultant.W += (mat.M42 * vec.Y);
            resultant.W += (mat.M43 * vec.Z);
            resultant.W += (mat.M44 * vec.W);

            return resultant;
        }

        public static Matrix Translate(float x, float y, float z)
        {
            // The offset sits in the fourth column (M14, M24, M34) to fit Multiply; all unset
            // elements are zero. XNA's own CreateTranslation puts the offset in the fourth row
            // instead.
            return new Matrix { M11 = 1, M14 = x, M22 = 1, M24 = y, M33 = 1, M34 = z, M44 = 1 };
        }

        public static double ToRadian(double degrees)
        {
            // The value passes through float, so the result has only float precision.
            return MathHelper.ToRadians((float)degrees);
        }

        // Create a LookAt Matrix (The camera-matrix)
        private Matrix CreateLookAtMatrix(Vector3 eyePos, Vector3 centerPos, Vector3 upDir)
        {
            // z is the unit view direction, and z × up gives the right axis x. Crossing x back
            // with z gives an up axis y that is exactly orthogonal to both. If the eye is at the
            // origin or looks along Up, these axes are degenerate.
            Vector3 z = centerPos - eyePos;
            z.Normalize();
            Vector3 x = new Vector3();
            Vector3 y = upDir;
            x = Vector3.Cross(z, y);
            x.Normalize();
            y = Vector3.Cross(x, z);

            Matrix view;
            // The rows hold the camera axes, with -z in the third row so the camera looks down
            // negative Z. Multiplying by the translation on the right first moves the eye to the
            // origin and then rotates.
            view.M11 = x.X; view.M12 = x.Y; view.M13 = x.Z; view.M14 = 0.0f;
            view.M21 = y.X; view.M22 = y.Y; view.M23 = y.Z; view.M24 = 0.0f;
            view.M31 = -z.X; view.M32 = -z.Y; view.M33 = -z.Z; view.M34 = 0.0f;
            view.M41 = 0.0f; view.M42 = 0.0f; view.M43 = 0.0f; view.M44 = 1.0f;

            view *= Translate(-eyePos.X, -eyePos.Y, -eyePos.Z);

            return view;
        }



    }
}
