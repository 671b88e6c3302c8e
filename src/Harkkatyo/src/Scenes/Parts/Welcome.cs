/*
 * Intro scene. A duck sprite starts just above the top edge. After 5 s of the song a timer starts,
 * and the sprite's lines drop one by one, on start times generated with a 0.015 gap, to a Y of
 * minus half the image height. After 14 s it fades to black and waves on every frame.
 */
using Jypeli;
using AdvanceMath;
using Harkkatyo.src.Components;


namespace Harkkatyo.src.Scenes.Parts
{
    class Welcome : Scene
    {
        LineSprite jorkki;
        double[] timeGaps;
        bool dropJoulupukki = false;
        Timer timer = new Timer();
        bool t = false;
        bool done = false;
        public override void Init()
        {
            jorkki = new LineSprite("duckosmall.png");
            jorkki.MoveSpriteTo(0, Demo.TOP_EDGE + jorkki.ImgDimensions.Y / 2);

            timeGaps = jorkki.GenStartTimes(.015);
            // The timer only supplies elapsed time to the line drop; the interval is just set
            // here.
            timer.Interval = 999;
        }

        public override void Draw(Canvas canvas, double delta)
        {
            jorkki.UpdateAndDraw(canvas, delta);

        }

        public override void Update(double delta)
        {
            // t makes this block run once, so the timer starts only on the first frame past 5 s.
            if (MusicManager.GetSongPositionInSeconds() > 5 && !t)
            {
                t = true;
                timer.Start();
                dropJoulupukki = true;
            }


            if (dropJoulupukki)
            {
                // Lines move by the timer's elapsed time, not by delta, so the drop follows the 5
                // s start point.
                done = jorkki.MoveLineToYposLineByLine(timeGaps, timer.CurrentTime, -jorkki.ImgDimensions.Y / 2, false, 10);
            }

            if (MusicManager.GetSongPositionInSeconds() > 14)
            {
                jorkki.FadeToBlack(7);
                jorkki.WaveEffect(delta, 5, 20, 3);
            }

            MusicManager.GetSongPositionInSeconds();
            
        }

    }
}
