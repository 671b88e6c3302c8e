using System;
using System.IO;
using Harkkatyo.src;
using Jypeli;
using Xunit;

// The program keeps its state in statics and the console: its tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Harkkatyo.Tests
{
    /// <summary>
    /// The demo as Ohjelma starts it, with its frames painted by the test instead of a window.
    /// </summary>
    class TestDemo : Demo
    {
        public readonly Canvas Canvas = new Canvas();

        public bool ExitRequested
        {
            get { return exitRequested; }
        }

        public void Frame()
        {
            // Resetting the count makes each frame start from an empty canvas instead of adding to
            // the last.
            Canvas.vertexCount = 0;
            Paint(Canvas);
        }

        /// <summary>
        /// Moves the song to the time and paints a frame there.
        /// </summary>
        public void FrameAt(double songTime)
        {
            MusicManager.ChangeMusicPosition(songTime);
            Frame();
        }
    }

    /// <summary>
    /// What the program prints while it is alive.
    /// </summary>
    sealed class CapturedConsole : IDisposable
    {
        private readonly TextWriter original = Console.Out;
        private readonly StringWriter writer = new StringWriter();

        public CapturedConsole()
        {
            // Synchronized, so writes from other threads are serialised on the one StringWriter.
            Console.SetOut(TextWriter.Synchronized(writer));
        }

        public string Text
        {
            get { return writer.ToString(); }
        }

        public void Dispose()
        {
            // Restores the console even if the test failed, since later tests print to it.
            Console.SetOut(original);
        }
    }
}
