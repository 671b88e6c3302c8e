using Jypeli;
using Harkkatyo.src.Components;

namespace Harkkatyo.src.Scenes.Parts
{
    class ExampleSceneWithSubScenes : SceneWithSubScenes
    {
        /// <summary>
        /// Subscenes must be added before InitSubScenes runs, and the name passed to ChangeScene
        /// must match the one given to AddSubScene.
        /// </summary>
        public override void Init()
        {
            // Lisätään subscenet (init kutsutaan joka subscenelle)
            AddSubScene("TESTBED", new TestBed());

            // Kutsu tät erikoisen subsceneluokan funtkiota, joka alustaa kaikki subscenet
            InitSubScenes();

            // Vaihdetaan ohjelman alussa sopivaan scene'en
            ChangeScene("TESTBED");
        }

        public override void Update(double delta)
        {
            // Only the active subscene is updated and drawn.
            UpdateCurrentSubScene(delta);
        }


        public override void Draw(Canvas canvas, double delta)
        {
            DrawCurrentSubScene(canvas, delta);
        }

    }
}
