/*
 * 3D scene of plate models placed around the view axis that travel toward the camera, plus a
 * spinning, bouncing model, driven by music syncs. Update polls SyncManager.QuerySync for tracks
 * 6, 13, 14 and 12, and each true result consumes that pending sync. Track 6 steps a red highlight
 * along the plates, 13 starts a camera sway, 14 shows the bouncing model and 12 sets endScene.
 * Draw renders FadeDraw trails, then every plate, passing endScene so plates darken instead of
 * wrapping, then the model when enabled. A Plate loads its model in the constructor and must be
 * given init before its first Draw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jypeli;
using Harkkatyo.src.Components;
using MathHelper = Microsoft.Xna.Framework.MathHelper;
using Vector3 = Microsoft.Xna.Framework.Vector3;

namespace Harkkatyo.src.Scenes.Parts
{
    /// <summary>
    /// One plate model that rests at a fixed offset from the center along one axis, set by its
    /// Orientation. It keeps flying toward the camera and wraps back to the far end.
    /// </summary>
    class Plate
    {
        private Model3D model;
        private double offsetFromCenter;
        private Color origColor;
        private Orientation ori;
        private static int colorCounter;
        private double sinJig;

        public double zMovementSpeed = 4.0;

        public Plate()
        {
            model = new Model3D();
            model.LoadModel("laatta1.obj");
        }

        /// <summary>
        /// or is cast straight to Orientation, so callers pass the enum's integer value. UP and
        /// DOWN place the offset on Y; LEFT and RIGHT place it on X and turn the model 90° about Z.
        /// offsetFromCenter keeps that resting coordinate for Draw to return to. A value matching
        /// no case leaves X and Y untouched.
        /// </summary>
        public void init(double offset, double zPos, int or)
        {
            ori = (Orientation)or;
            switch (ori)
            {
                case Orientation.UP:
                    model.TranslationY = offset;
                    offsetFromCenter = model.TranslationY;
                    break;
                case Orientation.DOWN:
                    model.TranslationY = -offset;
                    offsetFromCenter = model.TranslationY;
                    break;
                case Orientation.LEFT:
                    model.TranslationX = -offset;
                    offsetFromCenter = model.TranslationX;
                    model.RotationZ = MathHelper.ToRadians(90);
                    break;
                case Orientation.RIGHT:
                    model.TranslationX = offset;
                    offsetFromCenter = model.TranslationX;
                    model.RotationZ = MathHelper.ToRadians(90);
                    break;
                default:
                    break;
            }

            model.TranslationZ = zPos;
            model.ModelColor = Color.Aqua;
            model.Scale = 0.14;
        }

        public void Draw(Canvas canvas, Render3D render3D, double delta, bool endScene)
        {
            // The plate moves toward the camera at zMovementSpeed units per second in both normal
            // and end mode.
            model.TranslationZ -= zMovementSpeed * delta;
            if (endScene)
            {
                // In end mode the color darkens by 20 every frame and the wrap below is skipped,
                // so plates fly past the camera and do not come back.
                model.ModelColor = Color.Darker(model.ModelColor,20);
            } else { 
                if (model.TranslationZ < 0.0) 
                {
                    // Once behind z = 0, the plate restarts at depth 14.5 and is pushed 2 units
                    // further out along its axis. For example, an UP plate resting at 0.2 restarts
                    // at 2.2.
                    model.TranslationZ = 14.5;
                    double p = 2.0;
                    switch (ori)
                    {
                        case Orientation.UP:
                            model.TranslationY += p;
                            break;
                        case Orientation.DOWN:
                            model.TranslationY -= p;
                            break;
                        case Orientation.LEFT:
                            model.TranslationX -= p;
                            break;
                        case Orientation.RIGHT:
                            model.TranslationX += p;
                            break;
                        default:
                            break;
                    }
                }

                // The plate then drifts back toward its resting coordinate at 2 units per second;
                // from 2.2 to 0.2 this takes about one second. Only RIGHT clamps exactly at the
                // resting value. The other directions stop on the first frame that reaches or
                // passes it.
                switch (ori)
                {
                    case Orientation.UP:
                        if (model.TranslationY > offsetFromCenter)
                            model.TranslationY -= 2.0 * delta;
                        break;
                    case Orientation.DOWN:
                        if (model.TranslationY < offsetFromCenter)
                            model.TranslationY += 2.0 * delta;
                        break;
                    case Orientation.LEFT:
                        if (model.TranslationX < offsetFromCenter)
                            model.TranslationX += 2.0 * delta;
                        break;
                    case Orientation.RIGHT:
                        if (model.TranslationX > offsetFromCenter)
                        {
                            model.TranslationX -= 2.0 * delta;
                            if (model.TranslationX < offsetFromCenter)
                                model.TranslationX = offsetFromCenter;
                        }
                        break;
                    default:
                        break;
                }
            }
            model.Draw(canvas, render3D);
        }

        public void SetModelColor(Color c)
        {
            model.ModelColor = c;
        }
    }

    class Bouncy3DObject : Scene
    {
        #region class parameters

        public List<Plate> plates;

        private Model3D pyramid = new Model3D();
        private Render3D render3D;
        private bool dir = true;
        private double forceup = 0.3;
        private double gravity = -9.81;

        private Color[] colors = new Color[] { Color.Aqua, Color.Red, Color.SeaGreen, Color.Violet, Color.Yellow, Color.Blue };

        private double sinup;
        private double offset;

        private double xForce = 0.2;
        private bool dirx = true;
        private int colorIndex;
        private double sAdd;

        private int plateColorIndex;
        #endregion

        /// <summary>
        /// Initializer
        /// </summary>
        public override void Init()
        {
            // init renderer
            render3D = new Render3D();
            // The second argument works out to π/4 radians, which is 45°.
            render3D.Init(new Vector3(0f, 0f, -1f), (float)((1.0 / 8.0) * 2.0 * Math.PI), 1f);

            plates = new List<Plate>();

            double zPos = 30.0;
            // This builds 28 plates (i from 1 to 28), each at offset 0.2, with depths from 30.5 to
            // 44.0 in steps of 0.5. Orientation i % 4 cycles through the values 1, 2, 3, 0, so
            // neighbouring plates sit on different axes. plates[i-1] is the plate just added.
            for (int i = 1; i < 29; i++)
            {
                plates.Add(new Plate());
                zPos += 0.5;
                plates[i-1].init(0.2, zPos, i % 4);
            }

            pyramid.LoadModel("ico.obj");
            pyramid.TranslationX = 0.0;
            pyramid.TranslationY = 0.0;
            pyramid.TranslationZ = 0.0;

            pyramid.RedLight = -1;
            pyramid.GreenLight = 0;
            pyramid.BlueLight = 255;

            pyramid.UseFadeDraw = false;
            pyramid.ModelColor = Color.Red;
            pyramid.FadeDrawColor = Color.Red;

            pyramid.UseFadeDraw = true;
            pyramid.UseLightningEffect = true;

            pyramid.OverrideFadeDrawWithLightningEffect = true;
        }

        /// <summary>
        /// Each flag is set once by a sync in Update, and nothing in this class clears it again.
        /// </summary>
        private bool enableBouncerObject;
        private bool endScene;
        private bool enableWaveHead;

        /// <summary>
        /// Draw method, called every frame
        /// </summary>
        /// <param name="canvas"></param>
        /// <param name="delta"></param>
        public override void Draw(Canvas canvas, double delta)
        {
            // FadeDraw's frame skip is static, so setting it here every frame also applies to
            // whatever scene adds to FadeDraw later.
            FadeDraw.SetFrameSkip(true, 10);
            FadeDraw.UpdateAndDraw(canvas);
            foreach (Plate plate in plates)
            { // draw all plates
                // endScene is passed down so each plate chooses between darkening and wrapping.
                plate.Draw(canvas, render3D, delta, endScene);
            }
            if (enableBouncerObject)
            {
                pyramid.Draw(canvas, render3D);
            }



        }

        /// <summary>
        /// Wave head effect and look at something, but y/x is inverted....
        /// </summary>
        /// <param name="s"></param>
        private void WaveHeadAndLookAtObject(double s)
        {
            // Before conversion to radians the sway amplitudes are 1° on Y, about 3.1° on X and
            // 20° on Z, all in phase with sin(s).
            render3D.WorldRotationY = MathHelper.ToRadians((float)(Math.Sin(s) * 1.0f));
            render3D.WorldRotationX = MathHelper.ToRadians((float)(Math.Sin(s) * 3.1452f));
            render3D.WorldRotationZ = MathHelper.ToRadians((float)(Math.Sin(s) * 20.0f));
        }

        /// <summary>
        /// Update method, called every frame
        /// </summary>
        /// <param name="delta"></param>
        public override void Update(double delta)
        {
            if (enableWaveHead)
            {
                WaveHeadAndLookAtObject(sAdd);
                // sAdd advances 1 per second, so one full sway cycle takes 2π, about 6.3 seconds.
                sAdd += 1.0 * delta;
            }
            if ( enableBouncerObject)
            {
                // sinup grows 0.01 per frame rather than by delta, so the spin speed follows the
                // frame rate. The depth swings between 20 and 100 (sin·40 + 60).
                pyramid.RotationX = sinup * 2.0;
                pyramid.RotationZ = sinup * 0.3;
                pyramid.RotationY = sinup * 3.0;

                pyramid.TranslationZ = Math.Sin(sinup) * 40.0 + 60.0;
                // Bounce: forceup is added to Y each frame and then falls by 0.004. Whenever the
                // model is below −3 it is reset to 0.2, so starting from 0.2 the model rises for
                // about 50 frames, gaining about 5 units, then falls back. After endScene there is
                // no reset, so it keeps falling.
                if (pyramid.TranslationY < -3 && !endScene) forceup = 0.2;
                
                pyramid.TranslationY += forceup;
            }
                // These advance even while the model is hidden. By the time track 14 shows it,
                // forceup has grown strongly negative, and the first frames are a drop followed by
                // repeated kicks from below −3.
                forceup -= 0.004;
                sinup += 0.01;
            
            // QuerySync clears the matching slot when it returns true, so each track-6 sync moves
            // the highlight exactly one plate.
            if (SyncManager.QuerySync(6))
            { // first sync
                ChangePlateColors();
            }
            
            // The flag is checked first, so once the sway is on, track-13 syncs are no longer
            // consumed here.
            if(!enableWaveHead && SyncManager.QuerySync(13))
            {
                ScreenBlinker.Blink(Color.Aqua, 0.005, 5);
                enableWaveHead = true;
            }

            // This is queried every frame, so each later track-14 sync blinks the screen again.
            if (SyncManager.QuerySync(14))
            {
                ScreenBlinker.Blink(Color.Aqua, 0.005, 5);
                enableBouncerObject = true;
            }

            if (SyncManager.QuerySync(12))
            {
                endScene = true;
            }

        }

        /// <summary>
        /// Changes the plate colors when called, can only sync one plate at a time
        /// </summary>
        private void ChangePlateColors()
        {
            // The highlight walks along the list. For example, with plateColorIndex 0, plate 0
            // turns red, plate 27 (the previous one, wrapping) goes back to aqua, and the index
            // becomes 1.
            plates[plateColorIndex].SetModelColor(Color.Red);

            int prevPlateIndex = plateColorIndex - 1;
            if ( prevPlateIndex < 0)
                prevPlateIndex = plates.Count - 1;
            plates[prevPlateIndex].SetModelColor(Color.Aqua);

            plateColorIndex++;
            if (plateColorIndex >= plates.Count) 
                plateColorIndex = 0;
        }

    }
}
