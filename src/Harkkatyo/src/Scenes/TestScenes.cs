/*
 * Empty subclasses of SceneWithSubScenes and Scene. Their constructors, Init, Update and Draw all
 * do nothing, so a scene built from either draws and changes nothing.
 */
namespace Harkkatyo.src.Scenes
{
    public class TestSceneWithSubScenes : SceneWithSubScenes
    {

        public TestSceneWithSubScenes()
            : base()
        {
        }


        public override void Init()
        {

        }

        public override void Update(double delta)
        {
        }


        public override void Draw(Jypeli.Canvas canvas, double delta)
        {
        }
    }



    class TestScene : Scene
    {

        public TestScene()
            : base()
        {
        }


        public override void Init()
        {

        }

        public override void Update(double delta)
        {
                  
        }


        public override void Draw(Jypeli.Canvas canvas, double delta)
        {
          
        }
    }
}
