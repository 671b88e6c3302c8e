// Stand-in for the Jypeli library's Game (Jypeli is served by no registry here): only the
// members that Harkkatyo calls. Run() hands the window, the game loop, the keyboard and the
// drawing on to MonoGame (DesktopGL); Begin() is called once the device is ready and
// Paint(Canvas) every frame, after the keyboard listeners and the timers are served.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Jypeli
{
    public class Game : IDisposable
    {
        private Host host;
        private int windowWidth = 800;
        private int windowHeight = 480;
        internal bool exitRequested;

        public bool IsFixedTimeStep { get; set; }
        public bool IsFullScreen { get; set; }
        public bool IsMouseVisible { get; set; }
        public Level Level { get; } = new Level();
        public Keyboard Keyboard { get; } = new Keyboard();

        public virtual void Begin()
        {
        }

        protected virtual void Paint(Canvas canvas)
        {
        }

        public void SetWindowSize(int width, int height)
        {
            windowWidth = width;
            windowHeight = height;
            if (host != null)
            {
                host.ApplyWindowSize();
            }
        }

        public void Run()
        {
            host = new Host(this);
            host.Run();
        }

        public void Exit()
        {
            exitRequested = true;
            if (host != null)
            {
                host.Exit();
            }
        }

        public void Dispose()
        {
            if (host != null)
            {
                host.Dispose();
            }
        }

        /// <summary>
        /// The MonoGame game that owns the window and the device, and runs the Jypeli game's frames.
        /// </summary>
        private sealed class Host : Microsoft.Xna.Framework.Game
        {
            private readonly Game game;
            private readonly GraphicsDeviceManager graphics;
            private readonly Canvas canvas = new Canvas();
            private BasicEffect effect;

            public Host(Game game)
            {
                this.game = game;
                graphics = new GraphicsDeviceManager(this);
                graphics.IsFullScreen = game.IsFullScreen;
                graphics.HardwareModeSwitch = false; // full screen at the desktop's resolution
                graphics.PreferredBackBufferWidth = game.windowWidth;
                graphics.PreferredBackBufferHeight = game.windowHeight;
            }

            public void ApplyWindowSize()
            {
                graphics.PreferredBackBufferWidth = game.windowWidth;
                graphics.PreferredBackBufferHeight = game.windowHeight;
                graphics.ApplyChanges();
            }

            protected override void LoadContent()
            {
                effect = new BasicEffect(GraphicsDevice);
                effect.VertexColorEnabled = true;
                game.Begin();
            }

            protected override void Update(GameTime gameTime)
            {
                IsFixedTimeStep = game.IsFixedTimeStep;
                IsMouseVisible = game.IsMouseVisible;
                game.Keyboard.Update(Microsoft.Xna.Framework.Input.Keyboard.GetState());
                Timer.UpdateAll();
            }

            protected override void Draw(GameTime gameTime)
            {
                Color background = game.Level.BackgroundColor;
                GraphicsDevice.Clear(new Microsoft.Xna.Framework.Color(background.RedComponent, background.GreenComponent, background.BlueComponent));

                canvas.vertexCount = 0;
                game.Paint(canvas);
                if (canvas.vertexCount == 0)
                {
                    return;
                }

                // origin at the centre of the window, y up, one unit a pixel
                Viewport viewport = GraphicsDevice.Viewport;
                effect.Projection = Matrix.CreateOrthographicOffCenter(-viewport.Width / 2f, viewport.Width / 2f, -viewport.Height / 2f, viewport.Height / 2f, -1f, 1f);
                effect.CurrentTechnique.Passes[0].Apply();
                GraphicsDevice.DrawUserPrimitives(PrimitiveType.LineList, canvas.vertices, 0, canvas.vertexCount / 2);
            }
        }
    }

    public class Level
    {
        public Color BackgroundColor { get; set; } = Color.Black;
    }

    public enum Key
    {
        Escape = Keys.Escape
    }

    public enum ButtonState
    {
        Pressed
    }

    public class Keyboard
    {
        private readonly List<KeyValuePair<Key, Action>> listeners = new List<KeyValuePair<Key, Action>>();
        private KeyboardState previous;

        /// <summary>
        /// Calls the handler once each time the key goes down.
        /// </summary>
        public void Listen(Key key, ButtonState state, Action handler, string helpText)
        {
            listeners.Add(new KeyValuePair<Key, Action>(key, handler));
        }

        internal void Update(KeyboardState current)
        {
            foreach (KeyValuePair<Key, Action> listener in listeners)
            {
                if (current.IsKeyDown((Keys)listener.Key) && previous.IsKeyUp((Keys)listener.Key))
                {
                    listener.Value();
                }
            }
            previous = current;
        }
    }
}
