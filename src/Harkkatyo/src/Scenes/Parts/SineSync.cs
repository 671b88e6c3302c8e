/*
 * Scene that waves a line sprite. Each track-35 sync steps through eight preset values passed to
 * WaveEffect.
 */
using Jypeli;

using Harkkatyo.src.Components;

namespace Harkkatyo.src.Scenes.Parts
{
    class SineSync: Scene
    {
        private LineSprite jorkki;
        private int sineIndex;
        private double[] sineData = new double[]{
            8.0, 0.2, 8.0, 0.2, 8.0, 0.2, 8.0, 5.0
        };

        public override void Init()
        {
            jorkki = new LineSprite("jorkkinono.png");
            jorkki.MoveSpriteTo(0.0, 0.0);
        }

        public override void Draw(Canvas canvas, double delta)
        {
            jorkki.UpdateAndDraw(canvas, delta);
        }

        public override void Update(double delta)
        {
            if (SyncManager.QuerySync(35))
            {
                sineIndex++;
                if(sineIndex >= sineData.Length)
                    sineIndex = 0;
            }

            // The result is ignored. This only consumes pending track-6 syncs so they do not keep
            // occupying SyncManager's slots.
            SyncManager.QuerySync(6);

            jorkki.WaveEffect(delta, sineData[sineIndex], 60.0, 3.0);
            // The last entry also runs the white-then-black fade every frame until the next sync
            // wraps the index to 0.
            if(sineIndex == 7) jorkki.FadeToWhiteThenBlack(20, delta);
        }
    }
}
