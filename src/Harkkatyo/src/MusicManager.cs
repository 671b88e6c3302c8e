using System;
using System.Linq;
using Jypeli;
using Un4seen.Bass;
using System.Threading;

namespace Harkkatyo.src
{
    /// <summary>
    /// Static wrapper around a single BASS stream handle. A new LoadSong overwrites the stored
    /// handle.
    /// </summary>
    class MusicManager
    {
        private static int stream;
        private static SyncManager syncManager;
        private static Thread syncThread;

        /// <summary>
        /// Creates syncmanager and runs it on another thread.
        /// </summary>
        /// <param name="syncData"></param>
        public static void SetupMusicSynchronization(string syncData)
        {
            SyncManager.UseMusicSyncing(true);
            syncManager = new SyncManager(syncData);
            syncThread = new Thread(new ThreadStart(syncManager.Run));
            syncThread.Start();
            while (!syncThread.IsAlive) ; // block until the sync thread has started
        }

        /// <summary>
        /// Aborts the syncthread, (aborter is given the control of this thread, exits and returns control to syncthread
        /// </summary>
        public static void CloseSyncThread()
        {
            // StopThread clears the loop flag, and Join waits until Run sees it and returns.
            if (syncThread != null && syncThread.IsAlive)
            {
                Console.WriteLine("Aborting syncThread...");
                syncManager.StopThread();
                syncThread.Join();
            }
        }
        
        /// <summary>
        /// Loads music file to parse
        /// </summary>
        /// <param name="filename"></param>
        public static void LoadSong(string filename)
        {
            // BASS returns 0 on failure; the error code becomes the exception message.
            stream = Bass.BASS_StreamCreateFile("data/" + filename, 0, 0, BASSFlag.BASS_DEFAULT);
            if( stream == 0)
                throw new ArgumentException(Bass.BASS_ErrorGetCode().ToString(), "MusicManager.LoadSong(string filename)");
        }

        /// <summary>
        /// Initializes BASS.NET, throws exception if BASS.NET could not be initialized.
        /// </summary>
        public static void SetUpBass()
        {
            // -1 selects the default output device at 44100 Hz.
            if (!Bass.BASS_Init(-1, 44100, BASSInit.BASS_DEVICE_DEFAULT, System.IntPtr.Zero))
                throw new ArgumentException("Could not initialize BASS.NET! Make sure bass.dll is in the same directory with exe.", "MusicManager.SetUpBass()");
        }
        /// <summary>
        /// Plays song if its been loaded
        /// </summary>
        /// <returns></returns>
        public static bool PlaySong()
        {
            // A stream of 0 means no song has been loaded.
            if (stream != 0)
                return Bass.BASS_ChannelPlay(stream, false);
            return false;
        }

        /// <summary>
        /// Stops song if playing
        /// </summary>
        public static void StopSong()
        {
            Bass.BASS_ChannelStop(stream);
        }

        /// <summary>
        /// Returns hol many seconds the song has played since it has started
        /// </summary>
        /// <returns></returns>
        public static double GetSongPositionInSeconds()
        {
            return Bass.BASS_ChannelBytes2Seconds(stream, Bass.BASS_ChannelGetPosition(stream));
        }

        /// <summary>
        /// Change current position of track. Can be laggy if called too much or if method call comes unexpected (?)
        /// </summary>
        /// <param name="timeInSeconds"></param>
        public static void ChangeMusicPosition(double timeInSeconds)
        {
            if(stream != 0)
                Bass.BASS_ChannelSetPosition(stream, Bass.BASS_ChannelSeconds2Bytes(stream, timeInSeconds));
        }

        public static void SetVolume(uint vol)
        {
            // vol is unsigned, so only 0 reaches the lower bound. The result is 0..1, for example
            // 50 gives 0.5.
            if (vol >= 100)
                vol = 100;
            if (vol <= 0)
                vol = 0;
            Bass.BASS_SetVolume((float)((1.0/100.0)*vol));
        }
    }
}
