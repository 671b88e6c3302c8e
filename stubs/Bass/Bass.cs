// Stand-in for BASS.NET (Un4seen.Bass), which no registry serves, and for the sound device that
// these machines lack: only the members that MusicManager calls. A stream is an Ogg Vorbis file
// whose sample rate, channels and length NVorbis reads; playing it runs a clock, and positions
// are bytes of 16-bit PCM of that stream. It plays no sound.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using NVorbis;

namespace Un4seen.Bass
{
    public enum BASSInit
    {
        BASS_DEVICE_DEFAULT
    }

    public enum BASSFlag
    {
        BASS_DEFAULT
    }

    public enum BASSError
    {
        BASS_OK,
        BASS_ERROR_FILEOPEN,
        BASS_ERROR_FILEFORM,
        BASS_ERROR_HANDLE
    }

    public static class Bass
    {
        private class Stream
        {
            public int bytesPerSecond;
            public double length;
            public double startPosition;
            public Stopwatch clock = new Stopwatch();

            public double Position
            {
                get { return Math.Min(startPosition + clock.Elapsed.TotalSeconds, length); }
            }
        }

        private static readonly object sync = new object();
        private static readonly Dictionary<int, Stream> streams = new Dictionary<int, Stream>();
        private static int lastHandle;
        private static BASSError error = BASSError.BASS_OK;
        private static float volume = 1f;

        /// <summary>
        /// Does nothing and always returns true, unlike BASS, which opens the device and returns
        /// false when that fails.
        /// </summary>
        public static bool BASS_Init(int device, int freq, BASSInit flags, IntPtr win)
        {
            return true;
        }

        /// <summary>
        /// Holds one code for all threads, unlike BASS, which keeps one per thread. Successful
        /// calls other than stream creation leave it unchanged.
        /// </summary>
        public static BASSError BASS_ErrorGetCode()
        {
            lock (sync)
            {
                return error;
            }
        }

        /// <summary>
        /// Opens an Ogg Vorbis file as a stream; 0 when it can't, with the reason in BASS_ErrorGetCode.
        /// </summary>
        public static int BASS_StreamCreateFile(string file, long offset, long length, BASSFlag flags)
        {
            // Ignores offset, length and flags, and opens only Ogg Vorbis, whereas BASS reads the
            // given part of the file and also takes formats such as WAV and MP3.
            Stream stream = new Stream();
            lock (sync)
            {
                try
                {
                    using (VorbisReader reader = new VorbisReader(file))
                    {
                        stream.bytesPerSecond = reader.SampleRate * reader.Channels * 2;
                        stream.length = reader.TotalTime.TotalSeconds;
                    }
                }
                catch (Exception err) when (err is IOException || err is UnauthorizedAccessException)
                {
                    error = BASSError.BASS_ERROR_FILEOPEN;
                    return 0;
                }
                catch (Exception)
                {
                    error = BASSError.BASS_ERROR_FILEFORM;
                    return 0;
                }
                streams[++lastHandle] = stream;
                error = BASSError.BASS_OK;
                return lastHandle;
            }
        }

        public static bool BASS_ChannelPlay(int handle, bool restart)
        {
            lock (sync)
            {
                Stream stream = Find(handle);
                if (stream == null)
                {
                    return false;
                }
                if (restart)
                {
                    stream.startPosition = 0.0;
                    stream.clock.Reset();
                }
                stream.clock.Start();
                return true;
            }
        }

        public static bool BASS_ChannelStop(int handle)
        {
            lock (sync)
            {
                Stream stream = Find(handle);
                if (stream == null)
                {
                    return false;
                }
                stream.clock.Stop();
                return true;
            }
        }

        /// <summary>
        /// The position in bytes; -1 for an unknown handle.
        /// </summary>
        public static long BASS_ChannelGetPosition(int handle)
        {
            lock (sync)
            {
                Stream stream = Find(handle);
                if (stream == null)
                {
                    return -1;
                }
                return (long)(stream.Position * stream.bytesPerSecond);
            }
        }

        public static bool BASS_ChannelSetPosition(int handle, long pos)
        {
            lock (sync)
            {
                Stream stream = Find(handle);
                if (stream == null)
                {
                    return false;
                }
                stream.startPosition = Math.Min((double)pos / stream.bytesPerSecond, stream.length);
                if (stream.clock.IsRunning)
                {
                    stream.clock.Restart();
                }
                else
                {
                    stream.clock.Reset();
                }
                return true;
            }
        }

        public static double BASS_ChannelBytes2Seconds(int handle, long pos)
        {
            lock (sync)
            {
                Stream stream = Find(handle);
                if (stream == null)
                {
                    return -1.0;
                }
                return (double)pos / stream.bytesPerSecond;
            }
        }

        public static long BASS_ChannelSeconds2Bytes(int handle, double pos)
        {
            lock (sync)
            {
                Stream stream = Find(handle);
                if (stream == null)
                {
                    return -1;
                }
                return (long)(pos * stream.bytesPerSecond);
            }
        }

        public static bool BASS_SetVolume(float volume)
        {
            lock (sync)
            {
                // The value is only stored and nothing reads it, so it changes no output, unlike
                // BASS, where it sets the device's output volume.
                Bass.volume = volume;
                return true;
            }
        }

        private static Stream Find(int handle)
        {
            Stream stream;
            if (streams.TryGetValue(handle, out stream))
            {
                return stream;
            }
            error = BASSError.BASS_ERROR_HANDLE;
            return null;
        }
    }
}
