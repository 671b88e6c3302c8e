/*
 * Turns a bitmap into horizontal colored Line runs, one for each stretch of equal color in a pixel
 * row, skipping magenta, and then animates and draws them as one sprite. The constructor converts
 * the image and snapshots each line's color by index, which RestoreImageOriginalColors later
 * copies back, so lineData must keep its order and count. Per-frame work happens in UpdateAndDraw,
 * which applies whichever of angular drift, rotation around the last MoveSpriteTo point and homing
 * toward Identity positions the public flags enable, then draws. Color fades and the row-wise
 * slide and wave effects are separate calls that edit the lines in place. FadeToBlack is throttled
 * by the static spriteFadeTimer shared by every sprite, which must first be started with
 * InitializeSpriteFadeTimer.
 */
using Jypeli;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Harkkatyo.src.Components
{
    class LineSprite
    {
        public delegate void UaD(Canvas canvas, double delta);

        /* Sprites may contain many Lines, this wrapper class enables grouped drawing and updating. */
        public const double spriteFadeTimerLimit = 0.01;

        bool imgLoaded; /* lineData != null */

        List<Line> lineData; // contains all the lines

        Vec2 imgDimensions = new Vec2(); // width(x) and height(y) of the image
        /// <summary>
        /// Static, so one timer throttles FadeToBlack for every sprite; each sprite that fades
        /// resets it, so when several sprites fade in the same frame only the first one to call
        /// after the limit fades on that tick.
        /// </summary>
        public static Timer spriteFadeTimer = new Timer();  // drives the fading
        /// <summary>
        /// Starts at a large sentinel that means the white phase is still running;
        /// FadeToWhiteThenBlack recounts it on each call and switches to black once it drops to 1
        /// or below.
        /// </summary>
        int whiteFadeIsDone = 99999999; //used to restore white so that the values of lineColors aren't overflowed

        /// <summary>
        /// Also the center for rotation in UpdateAndDraw; WaveEffectOffset moves lines without
        /// updating it.
        /// </summary>
        private Vec2 moveToPos; // used for keeping track where the sprite was moved

        public ReconstructionData reconstructionData = new ReconstructionData();
        /// <summary>
        /// Angular movement is also what carries lines during reconstruction, since homing only
        /// turns their angle.
        /// </summary>
        public bool enableAngularMovement, enableRotation; // angularMovement: all lines will move in random angles; rotation: all lines rotate around moveTo-destination of sprite;
        /// <summary>
        /// Degrees; UpdateAndDraw converts it to radians and rotates by this amount again on every
        /// call, so it acts as a per-frame step that delta does not scale.
        /// </summary>
        public double rotationAngle;

        public Color[] originalImageColors; // used for restoring the original colors of the image
        /// <summary>
        /// When set, UpdateAndDraw also hands an Aqua copy of each line to FadeDraw every frame,
        /// whatever the line's own color.
        /// </summary>
        private bool useFadeDraw;
        public bool UseFadeDraw
        {
            get { return useFadeDraw; }
            set { useFadeDraw = value; }
        }
        /// <summary>
        /// Passed unchanged to FadeDraw.Add as the second argument for those copies.
        /// </summary>
        private int fadeSpeed = 5;
        public int FadeSpeed
        {
            get { return fadeSpeed; }
            set { fadeSpeed = value; }
        }

        /// <summary>
        /// Returns the live list, not a copy, so callers edit the very lines the sprite draws;
        /// adding or removing lines breaks the index pairing with originalImageColors.
        /// </summary>
        public List<Line> GetLineData()
        {
            return lineData;
        }


        public bool EnableRotation
        {
            get { return enableRotation; }
            set { enableRotation = value; }
        }

        public double RotationAngle
        {
            get { return rotationAngle; }
            set { rotationAngle = value; }
        }

        /// <summary>
        /// The path is resolved under data/; a null result from conversion is printed and turned
        /// into an ArgumentException, so a LineSprite never exists without line data.
        /// </summary>
        public LineSprite(string file)
        {
            lineData = ConvertImgToLines("data/" + file);

            if (lineData == null)
            {
                Console.WriteLine("could not load " + file + "!!!");
                throw new ArgumentException("could not load " + file + "!!!", "LineSprite.LineSprite(string file)");
            }

            // saves original colors
            originalImageColors = new Color[lineData.Count];
            // Colors are copied by index, pairing originalImageColors[i] with lineData[i].
            for(int i = 0; i < originalImageColors.Length;i++)
            {
                originalImageColors[i] = lineData[i].color;
            }

            imgLoaded = true;
        }

        /// <summary>
        /// Sets an interval of 180 and starts the timer; the fade itself only compares CurrentTime
        /// with spriteFadeTimerLimit and resets it.
        /// </summary>
        public static void InitializeSpriteFadeTimer() // NEED TO CALL THIS BEFORE DOING ANYTHING THAT NEEDS SPRITEFADETIMER !!!
        {
            spriteFadeTimer.Interval = 180;
            spriteFadeTimer.Start();
        }

        /* Image is fed to the function as parameter, one pixel is one Line. Returns each Line in List<Line> */
        List<Line> ConvertImgToLines(string file)
        {
            // Also records the image size in imgDimensions, which MessLinesPositions,
            // MessLinesPositionsSplit and GenStartTimes use later.
            Image img = Image.FromFile(file);

            // null check
            if (img == null)
            {
                return null;
            }

            // The grid is read below as imgData[y, x], row first, then column.
            Color[,] imgData = img.GetData(0, 0, img.Width, img.Height);

            imgDimensions.X = img.Width;
            imgDimensions.Y = img.Height;

            //calculate lines
            List<Line> ret = new List<Line>();

            // maxRows holds the width, the pixel count of one row, and maxColumns holds the
            // height, the number of rows.
            int maxRows = img.Width;
            int maxColumns = img.Height;

            int currentX = 0;
            int currentY = 0;

            // image is probably weird by using data coming from a texture
            // so I'm centering it by translating it to 0,0

            double originX = -imgDimensions.X / 2;
            // Offsetting by half the size centers the image on 0,0: a 40x20 image spans x from -20
            // to 20 and y from -10 to 9.
            double originY = -imgDimensions.Y / 2;

            int x = 0;
            int y = 0;

            if(imgData != null)
            {
                // c is the color of the current run; it is seeded from the first pixel and carries
                // over from one row to the next rather than being reset.
                Color c = imgData[0, 0];
                for (y = 0; y < maxColumns; y++)
                {
                    currentY = y;
                    currentX = 0;

                    for (x = 0; x < maxRows; x++)
                    {
                        // A color change closes the previous run from currentX up to, but not
                        // including, x and starts a new run at x; on a row R,R,B,B of a 4-wide
                        // image, x=2 emits an R line from 0 to 2 before centering.
                        if (c != imgData[y, x])
                        {
                            double p1x = currentX + originX;
                            double p1y = currentY + originY;
                            double p2x = x + originX;
                            double p2y = y + originY;

                            // Magenta runs are never added, so magenta pixels leave gaps in the
                            // sprite.
                            if (c != Color.Magenta)
                            {
                                ret.Add(new Line(p1x, p1y, p2x, p2y, c));
                            }

                            c = imgData[y, x];
                            currentX = x;
                            currentY = y;
                        }


                        //end of image, no pixel detected, so end the line
                        if (x == maxRows - 1)
                        {
                            // The last pixel of a row closes the open run at x + 1 so that pixel
                            // is covered; in the example the B run becomes a line from 2 to 4.
                            double p1x = currentX + originX;
                            double p1y = currentY + originY;
                            double p2x = x + 1 + originX;
                            double p2y = y + originY;
                            if (c != Color.Magenta)
                            {
                                ret.Add(new Line(p1x, p1y, p2x, p2y, c));
                            }
                        }
                    }
                }
            }

            // A null pixel grid yields an empty list rather than null, so only a null image makes
            // the constructor throw.
            return ret;
        }

        public Vec2 ImgDimensions
        {
            get { return imgDimensions; }
            private set { imgDimensions = value; }
        }

        /// <summary>
        /// Empties lineData while imgLoaded stays true, so later draws and color restores do
        /// nothing; methods that read lineData[0] need at least one line and cannot follow this
        /// call.
        /// </summary>
        public void ReleaseImageData()
        {
            lineData.Clear();
            GC.Collect();  
        }

        /// <summary>
        /// Fades at most once per spriteFadeTimerLimit of the shared timer, then resets it. Each
        /// channel above 1 + speed drops by speed and anything else goes straight to 0, so the
        /// unsigned channels never go below zero: with speed 5, 200 becomes 195 and 6 becomes 0.
        /// </summary>
        public void FadeToBlack(uint speed)
        {
            uint th1 = 1 + speed;
            uint th2 = 1 + speed;
            uint th3 = 1 + speed;

            if (spriteFadeTimer.CurrentTime > spriteFadeTimerLimit)
            {
                foreach (Line l in lineData)
                {
                    uint rc = l.color.RedComponent;
                    uint gc = l.color.GreenComponent;
                    uint bc = l.color.BlueComponent;

                    if (rc > th1)
                    {
                        rc -= speed;
                    }
                    else
                    {
                        rc = 0;

                    }

                    if (gc > th2)
                    {
                        gc -= speed;
                    }
                    else
                    {
                        gc = 0;
                    }

                    if (bc > th3)
                    {
                        bc -= speed;
                    }
                    else
                    {
                        bc = 0;
                    }

                    
                    // Channels are packed as red*65536 + green*256 + blue; for example, 10, 20, 30
                    // packs to 660510.
                    l.color = Color.UIntToColor((rc * 256 * 256) + (gc * 256) + bc);
                }
                spriteFadeTimer.Reset();
            }
        }

        /// <summary>
        /// Leaves originalImageColors untouched, so RestoreImageOriginalColors can still undo this.
        /// </summary>
        public void ChangeColorOfAllLines(Color color)
        {
            foreach(Line l in lineData)
            {
                l.color = color;
            }
        }

        /// <summary>
        /// The white phase is not throttled: every call raises each channel by speed, recounts
        /// whiteFadeIsDone from lines*3 and subtracts one for every channel that is already capped.
        /// Once that count falls to 1 or below, later calls do FadeToBlack instead.
        /// </summary>
        public void FadeToWhiteThenBlack(uint speed, double delta)
        {
            if(whiteFadeIsDone <= 1)
            {
                FadeToBlack(speed);
            }
            else
            {
                // With 2 lines the count starts at 6; if all six channels end at 255 on this call
                // it reaches 0 and the next call fades toward black. A single channel still rising
                // leaves the count at 1, which also ends the white phase.
                whiteFadeIsDone = lineData.Count * 3;
                foreach (Line l in lineData)
                {
                    uint rc = l.color.RedComponent;
                    uint gc = l.color.GreenComponent;
                    uint bc = l.color.BlueComponent;

                    // Channels below 254 - speed rise by speed and the rest jump to 255 and count
                    // as finished: with speed 5, 240 becomes 245 and 249 becomes 255.
                    if (rc < 254 - speed)
                    {
                        rc += speed;
                    }
                    else
                    {
                        rc = 255;
                        whiteFadeIsDone--;
                    }

                    if (gc < 254 - speed)
                    {
                        gc += speed;
                    }
                    else
                    {
                        gc = 255;
                        whiteFadeIsDone--;
                    }

                    if (bc < 254 - speed)
                    {
                        bc += speed;
                    }
                    else
                    {
                        bc = 255;
                        whiteFadeIsDone--;
                    }

                    l.color = Color.UIntToColor((rc * 256 * 256) + (gc * 256) + bc);   
                }
            }
        }

        /// <summary>
        /// Each line goes through a fixed order of drift, rotation, homing, fade copy and then
        /// drawing, so each step sees the positions the step before it left in the same frame.
        /// </summary>
        public void UpdateAndDraw(Canvas canvas, double delta)
        {
            if (imgLoaded)
            {
                // Starts true and turns false as soon as any endpoint is still awake; it is stored
                // into reconstructionData after each line, so the last store, after the final
                // line, covers the whole sprite.
                bool reconstructionDone = true;
                foreach (Line l in lineData)
                {
                    #region ANGULAR MOVEMENT
                    /* Lines move to random angles */
                    if (enableAngularMovement)
                    {
                        // Each endpoint moves by magnitude*delta along its own angle; endpoints
                        // with magnitude 0, such as those homing has put to sleep, stay put.
                        l.p1.X += Math.Cos(l.p1.angle) * l.p1.magnitude * delta;
                        l.p1.Y += Math.Sin(l.p1.angle) * l.p1.magnitude * delta;
                        l.p2.X += Math.Cos(l.p2.angle) * l.p2.magnitude * delta;
                        l.p2.Y += Math.Sin(l.p2.angle) * l.p2.magnitude * delta;
                    }
                    #endregion


                    #region ROTATION
                    /* 
                       Rotation is about moveTo position (the position where the sprite has moved to).
                       Lines are rotated by taking the moveTo position to 0,0 coordinates, 
                       then rotating the picture and then moving it back for drawing.
                       I was not able to find a library for LineSprite, so this is my custom solution. 
                       This only supports 2dimensional rotations. 
                       
                       Reference for the Rotation: 
                       https://en.wikipedia.org/wiki/Rotation_matrix
                    */
                    if (enableRotation)
                    {
                        // Translating to the center, rotating and translating back makes the
                        // sprite turn around moveToPos instead of the world origin.
                        double cx = moveToPos.X;
                        double cy = moveToPos.Y;
                        l.p1.X -= cx;
                        l.p2.X -= cx;
                        l.p1.Y -= cy;
                        l.p2.Y -= cy;

                        const double toRadians = 0.017453292519943295;

                        double wantedRotation = rotationAngle * toRadians;

                        // The X values are saved first because each new Y still needs the X from
                        // before the rotation.
                        double p1x = l.p1.X;
                        double p2x = l.p2.X;

                        // acquired from https://en.wikipedia.org/wiki/Rotation_matrix
                        l.p1.X = p1x * Math.Cos(wantedRotation) - l.p1.Y * Math.Sin(wantedRotation);
                        l.p1.Y = (p1x * Math.Sin(wantedRotation) + l.p1.Y * Math.Cos(wantedRotation));
                        l.p2.X = p2x * Math.Cos(wantedRotation) - l.p2.Y * Math.Sin(wantedRotation);
                        l.p2.Y = (p2x * Math.Sin(wantedRotation) + l.p2.Y * Math.Cos(wantedRotation));
                        
                        
                        l.p1.X += cx;
                        l.p2.X += cx;
                        l.p1.Y += cy;
                        l.p2.Y += cy;
                    }
                    #endregion


                    #region RECONSTRUCTION
                    /* This does the reconstruction of an image, lines move to their original positions */
                    if (reconstructionData.enabled)
                    {

                        #region MOVING LINES
                        // Homing only turns the endpoint's angle toward its Identity position plus
                        // the reconstruction offset; the point travels only if angular movement is
                        // on, apart from the final snap once it is within reach.
                        if (!l.p1.sleep)
                        {
                            Vec2 p1Id = l.Getp1Id() + new Vec2(reconstructionData.x, reconstructionData.y);
                            CalculateHoming(ref l.p1, ref p1Id);
                            reconstructionDone = false;
                        }

                        if (!l.p2.sleep)
                        {
                            Vec2 p2Id = l.Getp2Id() + new Vec2(reconstructionData.x, reconstructionData.y);
                            CalculateHoming(ref l.p2, ref p2Id);
                            reconstructionDone = false;
                        }
                        #endregion


                        reconstructionData.reconstructionIsDone = reconstructionDone;
                    }
                    #endregion


                    #region UseFadeDraw
                    if (useFadeDraw)
                    {
                        FadeDraw.Add(new Line(new Vec2(l.p1.X, l.p1.Y), new Vec2(l.p2.X, l.p2.Y), Color.Aqua), fadeSpeed);
                    }
                    #endregion


                    canvas.BrushColor = l.color;
                    l.draw(canvas);
                }
            }
        }

        /// <summary>
        /// Each line goes through Identity and is then shifted by (x, y); the point is also stored
        /// in moveToPos as the rotation center.
        /// </summary>
        public void MoveSpriteTo(double x, double y)
        {
            moveToPos = new Vec2(x, y);
            Vec2 offset = new Vec2(x, y);

            foreach (Line l in lineData)
            {
                l.Identity();
                Tools.AddToPoints(l, offset);
            }
        }

        /// <summary>
        /// Resets whiteFadeIsDone to its sentinel so the next FadeToWhiteThenBlack starts with the
        /// white phase again, then copies back the colors the constructor saved, index by index.
        /// </summary>
        public void RestoreImageOriginalColors()
        {
            whiteFadeIsDone = 99999999;

            for (int i = 0; i < lineData.Count; i++)
            {
                lineData[i].color = originalImageColors[i];
            }
        }

        /// <summary>
        /// Unlike MoveSpriteTo, adds no offset after Identity and leaves sleep, angle and magnitude
        /// untouched.
        /// </summary>
        public void ReconstructLinesImmediately()
        {
            foreach (Line l in lineData)
            {
                l.Identity();
            }

        }

        /// <summary>
        /// Every coordinate of every endpoint gets its own random offset within half the image
        /// size, so lines are stretched and tilted as well as moved: for a 40x20 image the X shifts
        /// fall in -20..20 and the Y shifts in -10..10.
        /// </summary>
        public void MessLinesPositions()
        {
            for (int i = 0; i < lineData.Count; i++)
            {
                // add random offsets from specific range to line positions.
                lineData[i].p1.X += RandomGen.NextDouble(-ImgDimensions.X / 2, ImgDimensions.X / 2);
                lineData[i].p2.X += RandomGen.NextDouble(-ImgDimensions.X / 2, ImgDimensions.X / 2);
                lineData[i].p1.Y += RandomGen.NextDouble(-ImgDimensions.Y / 2, ImgDimensions.Y / 2);
                lineData[i].p2.Y += RandomGen.NextDouble(-ImgDimensions.Y / 2, ImgDimensions.Y / 2);
            }
        }

        /* Generates start times for MoveLineToYposLineByLine */
        public double[] GenStartTimes(double timeGap)
        {
            // One slot for each image row plus one, each set to i * timeGap: height 3 and gap 0.5
            // give 0, 0.5, 1.0 and 1.5.
            double[] ret = new double[(int)ImgDimensions.Y + 1];

            for (int i = 0; i < ret.Length; i++)
            {
                ret[i] = i * timeGap;
            }

            return ret;
        }

        /* Used to create the fade up/down effect */
        public bool MoveLineToYposLineByLine(double[] startTimes, double time, double destination, bool dirUp, double speed)
        {
            // returns a bool to determine if the animation is done

            //count lines
            int currLineGroup = (int)lineData[0].p1.Y;
            // Rows are found by walking lineData in order and counting changes in the truncated
            // p1.Y, so the row index depends on current positions and on the lines of a row being
            // adjacent, as ConvertImgToLines produces them. This needs at least one line, and
            // startTimes must cover the highest row index reached.
            int currLoopCnt = 0;

            int landedLines = 0;

            for (int i = 0; i < lineData.Count; i++)
            {
                
                // check if line starts on new posY, if so:
                // add row count
                if(currLineGroup != (int)lineData[i].p1.Y)
                {
                    currLineGroup = (int)lineData[i].p1.Y;
                    currLoopCnt++;
                }

                    // A row starts only once time passes its start time, and lines in rows that
                    // have not started count as not landed, so the method cannot report done
                    // before every row has started.
                    if (startTimes[currLoopCnt] < time)
                {
                    if (dirUp) // moving up
                    {
                        // Each row aims one unit short of the one before it: moving up toward 100,
                        // row 0 stops at 100 or above and row 2 at 98 or above. Because the check
                        // comes before the step, a line can stop up to speed past its mark.
                        if (lineData[i].p1.Y < destination - currLoopCnt)
                        {
                            lineData[i].p1.Y += speed;
                            lineData[i].p2.Y += speed;
                        }
                        else
                        {
                            landedLines++;
                        }
                    }
                    else // moving down
                    {
                        // Moving down mirrors this: row 2 stops once it is at or below destination
                        // + 2.
                        if (lineData[i].p1.Y > destination + currLoopCnt)
                        {
                            lineData[i].p1.Y -= speed;
                            lineData[i].p2.Y -= speed;
                        }
                        else
                        {
                            landedLines++;
                        }
                    }
                }
            }

            return landedLines == lineData.Count;
        }

        /// <summary>
        /// Wave phase kept across calls and shared by WaveEffect and WaveEffectOffset, so
        /// alternating between them continues one running phase.
        /// </summary>
        double siner;
        public void WaveEffect(double delta, double speed, double length, double waves)
        {
            //count lines
            int currLineGroup = (int)lineData[0].p1.Y;
            int currLoopCnt = 0;

            for (int i = 0; i < lineData.Count; i++)
            {
                // check if line starts on new posY, if so:
                // add row count
                if (currLineGroup != (int)lineData[i].p1.Y)
                {
                    currLineGroup = (int)lineData[i].p1.Y;
                    currLoopCnt++;
                }

                // The phase advances once per line, not once per call: with speed 10 and delta 1,
                // neighbouring lines differ by 0.001, and 1000 lines move it by 1 radian per call.
                siner += speed * 0.0001 * delta;
                lineData[i].Identity();
                // Both endpoints shift by the same sine, so lines slide sideways without changing
                // length; rows are offset in phase by row * waves * 0.01, so row 10 with waves 5
                // leads by 0.5 radian.
                lineData[i].p1.X += Math.Sin(siner + (currLoopCnt * waves * spriteFadeTimerLimit)) * length;
                lineData[i].p2.X += Math.Sin(siner + (currLoopCnt * waves * spriteFadeTimerLimit)) * length;
            }
        }

        public void WaveEffectOffset(Vec2 offset, double delta, double speed, double length, double waves)
        {
            //count lines
            int currLineGroup = (int)lineData[0].p1.Y;
            int currLoopCnt = 0;

            for (int i = 0; i < lineData.Count; i++)
            {
                // check if line starts on new posY, if so:
                // add row count
                if (currLineGroup != (int)lineData[i].p1.Y)
                {
                    currLineGroup = (int)lineData[i].p1.Y;
                    currLoopCnt++;
                }

                siner += speed * 0.0001 * delta;
                lineData[i].Identity();

                lineData[i].p1.X += Math.Sin(siner + (currLoopCnt * waves * spriteFadeTimerLimit)) * length;
                lineData[i].p2.X += Math.Sin(siner + (currLoopCnt * waves * spriteFadeTimerLimit)) * length;
                
                // The offset is added after Identity and the wave, but moveToPos is not updated,
                // so rotation still turns around the last MoveSpriteTo point.
                lineData[i].p1.X += offset.X;
                lineData[i].p2.X += offset.X;
                lineData[i].p1.Y += offset.Y;
                lineData[i].p2.Y += offset.Y;

            }
        }

        /// <summary>
        /// Splits the lines by index. Even lines get X offsets drawn between left - W/2 and left,
        /// where W is the image width; odd lines get X offsets from RandomGen.NextDouble(right +
        /// W/2, right). Y is handled as in MessLinesPositions. For a 40-wide image with left -100,
        /// even X shifts fall in -120..-100.
        /// </summary>
        public void MessLinesPositionsSplit(double left, double right)
        {
            for (int i = 0; i < lineData.Count; i++)
            {
                if (i % 2 == 0)
                {
                    // add random offsets from specific range to line positions.
                    lineData[i].p1.X += RandomGen.NextDouble(left + -ImgDimensions.X / 2, left);
                    lineData[i].p2.X += RandomGen.NextDouble(left + -ImgDimensions.X / 2, left);
                    lineData[i].p1.Y += RandomGen.NextDouble(-ImgDimensions.Y / 2, ImgDimensions.Y / 2);
                    lineData[i].p2.Y += RandomGen.NextDouble(-ImgDimensions.Y / 2, ImgDimensions.Y / 2);
                }
                else
                {
                    // add random offsets from specific range to line positions.
                    lineData[i].p1.X += RandomGen.NextDouble(right + ImgDimensions.X / 2, right);
                    lineData[i].p2.X += RandomGen.NextDouble(right + ImgDimensions.X / 2, right);
                    lineData[i].p1.Y += RandomGen.NextDouble(-ImgDimensions.Y / 2, ImgDimensions.Y / 2);
                    lineData[i].p2.Y += RandomGen.NextDouble(-ImgDimensions.Y / 2, ImgDimensions.Y / 2);
                }
            }
        }

        /// <summary>
        /// Sets the speed of endpoints that are still awake to magnitude and steers every endpoint
        /// toward its Identity position shifted by (x, y); apart from the snap, nothing moves
        /// unless angular movement is on.
        /// </summary>
        public void ReconstructLinesSlowly(double x, double y, double magnitude)
        {
            // reconstructs lines
            foreach (Line l in lineData)
            {
                if (!l.p1.sleep)
                {
                    l.p1.magnitude = magnitude;

                }
                if (!l.p2.sleep)
                {
                    l.p2.magnitude = magnitude;
                }

                Vec2 p1Id = l.Getp1Id() + new Vec2(x, y);
                Vec2 p2Id = l.Getp2Id() + new Vec2(x, y);
                CalculateHoming(ref l.p1, ref p1Id);
                CalculateHoming(ref l.p2, ref p2Id);
            }
        }

        void ReconstructLinesSlowly()
        {
            foreach (Line l in lineData)
            {
                Vec2 p1Id = l.Getp1Id();
                Vec2 p2Id = l.Getp2Id();
                CalculateHoming(ref l.p1, ref p1Id);
                CalculateHoming(ref l.p2, ref p2Id);
            }
        }



        /// <summary>
        /// Wakes every endpoint and sends each off on its own random heading in [0, 2π) at the
        /// given magnitude; angular movement then scatters the lines.
        /// </summary>
        public void RandomizeAngleAndSetMagnitude(double magnitude)
        {
            foreach(Line l in lineData)
            {
                l.p1.magnitude = magnitude;
                l.p2.magnitude = magnitude;
                l.p1.angle = RandomGen.NextDouble(0, Math.PI * 2);
                l.p2.angle = RandomGen.NextDouble(0, Math.PI * 2);
                l.p1.sleep = false;
                l.p2.sleep = false;
            }
        }

        /// <summary>
        /// Within 5 of the target, as judged by Tools.IsCloseEnough, the point is snapped onto it,
        /// put to sleep and stopped, unless distortedConstruction is set, in which case nothing
        /// changes. Farther away, only the heading changes.
        /// </summary>
        void CalculateHoming(ref Vec2 dynamicP, ref Vec2 staticP)
        {
            if (Tools.IsCloseEnough(dynamicP, staticP, 5))
            {
                if (!reconstructionData.distortedConstruction)
                {
                    dynamicP = staticP;
                    dynamicP.sleep = true;
                    dynamicP.magnitude = 0.0;
                }
            }
            else
            {
                const double motionRad = 0.1;
                // The heading becomes the direct bearing plus or minus 0.1 radian, on the same
                // side the old angle was on; a wanted bearing of 1.0 with a current angle of 2.5
                // gives 1.1. An angle exactly equal to the bearing is kept.
                double wantedAngle = Math.Atan2((staticP.Y - dynamicP.Y), (staticP.X - dynamicP.X));


                if (dynamicP.angle > wantedAngle)
                {
                    dynamicP.angle = Tools.SetAngle(wantedAngle + motionRad);
                }
                else if (dynamicP.angle < wantedAngle)
                {
                    dynamicP.angle = Tools.SetAngle(wantedAngle - motionRad);
                }
            }
        }

         
    }
}
