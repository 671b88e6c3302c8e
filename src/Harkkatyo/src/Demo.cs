/*
 * Runs the demo inside a Jypeli Game. Begin registers the scenes, initializes each one in
 * registration order, prepares music and sync data, picks the start scene and then starts playback
 * and the frame timer. Every Paint updates and draws only the scene named by currentScene, using
 * the measured delta. Scenes are kept in a dictionary for lookup by name and in a list that keeps
 * their order; any exception during setup or a frame is printed and ends the game. Escape leads to
 * CleanUpAndExit, which closes the music sync thread before exiting.
 */
using System;
using System.Collections.Generic;
using Jypeli;
using Harkkatyo.src.Scenes;
using Harkkatyo.src.Components;
using Math = System.Math;

namespace Harkkatyo.src
{
    public class Demo : Game
    {
        /////////////////////////////////////  Variables //////////////////////////////////////// 

        private List<string> listOfScenes = new List<string>();
        /// <summary>
        /// Measures frame time; the delta a scene receives was computed at the end of the previous
        /// Paint.
        /// </summary>
        private ProgramTiming time = new ProgramTiming();
        
        /// <summary>
        /// Starts empty, so a Paint before a registered name is set finds no scene; the dictionary
        /// lookup throws, the catch prints the error and the game exits.
        /// </summary>
        private string currentScene = "";
        
        /////////////////////////////////////  CONSTANTS  ///////////////////////////////////////

        internal const int WIDTH = 600;
        internal const int HEIGHT = 480;

        /// <summary>
        /// The edges are half of WIDTH and HEIGHT on each side of 0,0: 600/2 = 300 and 480/2 = 240.
        /// </summary>
        internal const int LEFT_EDGE = -300;
        internal const int TOP_EDGE = 240;
        internal const int RIGHT_EDGE = 300;
        internal const int BOTTOM_EDGE = -240;

        internal const bool useCohenClip = false;

        bool running = true;

        /////////////////////////////////////  Custom objects  ///////////////////////////////////////
        Dictionary<string, YoloScene> mainScenes = new Dictionary<string, YoloScene>();

        /////////////////////////////////////  START of game loop  ////////////////////////////////////

        public override void Begin()
        {
            // Set before any other setup, so anything in Tools that uses it already sees this
            // game.
            Tools.referenceToDemo = this;

            // always update at 60fps with fixed time step
            IsFixedTimeStep = true;

            try
            {
                AddScene("STARTDEMO", new Scenes.Parts.StartDemo());

                /* INITIALIZE SCENES */
                foreach (string scene in listOfScenes)
                {
                    // Each scene's Init runs once, in the order the scenes were added, before any
                    // music is loaded.
                    mainScenes[scene].Init();
                }



                /* SETUP MUSIC & SYNC */
                SetupMusic(true, 0.0);
                ScreenBlinker.Init();


                /* JYPELI specific settings */

                // set main scene
                Tools.ChangeScene("STARTDEMO");

                // set window size (and center it)
                SetWindowSize(WIDTH, HEIGHT);

                // bind exit key
                Keyboard.Listen(Key.Escape, ButtonState.Pressed, CleanUpAndExit, "bye");

                // sprite fadetimer needs to be initialized before its used for the first time
                LineSprite.InitializeSpriteFadeTimer();

                // play the song, music synchronization starts
                MusicManager.PlaySong();

                // start timers
                time.Restart();
            }
            catch (Exception err)
            {
                Console.WriteLine(err.ToString());
                // Setup failures are only printed; Exit then ends the game rather than leaving it
                // half set up.
                Exit();
            }
            

        }
        protected override void Paint(Canvas canvas)
        {
            time.GetNewTime();

            try
            {
                Tools.UpdateBackgroundColor(this);

                // Update runs before Draw in the same frame, and both get the same delta.
                mainScenes[currentScene].Update(time.delta);
                mainScenes[currentScene].Draw(canvas,time.delta);
                base.Paint(canvas);
                
            }
            catch(Exception err)
            {
                Console.WriteLine(err.ToString());
                Exit();
            }
            // Runs after drawing, and also after a caught exception.
            time.CalculateDelta();

            if (!running)
            {
                CleanUpAndExit();
            }

        }

        /////////////////////////////////////  END of game loop  ////////////////////////////////////

        void SetupMusic(bool enable, double skip = 0.0)
        {
            // Runs in sequence: Bass is set up, the song is loaded, sync data is read, and then
            // the start position skip and the volume are applied.
            if (enable)
            {
                MusicManager.SetUpBass();
                MusicManager.LoadSong("latestpolka3.ogg");
                
                MusicManager.SetupMusicSynchronization("syncdata.txt");

                MusicManager.ChangeMusicPosition(skip);

                MusicManager.SetVolume(40);
            }
        }

        public string getCurrentScene()
        {
            return currentScene;
        }

        public void setCurrentScene(string s)
        {
            currentScene = s;
        }

        /// <summary>
        /// Rejects a name that is already listed before touching either collection, so the
        /// dictionary and the list stay in step.
        /// </summary>
        public void AddScene(string name, YoloScene scene)
        {
            foreach (string sceneName in listOfScenes)
            {
                if (sceneName.CompareTo(name) == 0)
                {
                    throw new ArgumentException("Error while adding new scenes. Did you add multiple scenes with same key(String) value?", "Demo.AddScene()");
                }
            }

            mainScenes.Add(name, scene);
            listOfScenes.Add(name);
        }

        /// <summary>
        /// Linear scan of listOfScenes, which holds the same names as the dictionary's keys.
        /// </summary>
        public bool CheckExistanceOfScene(string name)
        {

            foreach (string sceneName in listOfScenes)
            {
                if (sceneName.CompareTo(name) == 0)
                {
                    return true;
                }
            }
            return false;

        }

        public void CleanUpAndExit()
        {
            // clean up code goes here
            Console.WriteLine("Closing app...");


            // sync thread stuff
            MusicManager.CloseSyncThread();
            Console.WriteLine("Bye...");

            Exit();
        }
    }
}
