using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using Harkkatyo.src;

namespace Harkkatyo
{
    /// <summary>
    /// Reads (track number, time) syncs from a file and, on a worker thread, moves each one into a
    /// pool of five slots once the song passes its time. Game code takes them with QuerySync.
    /// </summary>
    public class SyncManager
    {
        #region class parameters
        public bool threadRunning = false;

        //currently all scenes have their own syncdata (.sync files)    
        private static List<Sync> syncData = new List<Sync>();

        // stores the current sync possibilities for the thread (when music state criteria is fulfilled)
        private static RelevantSync[] relevantSyncs = new RelevantSync[5];

        private static bool syncingEnabled = false;
        
        /// <summary>
        /// Index of the next sync not yet moved to the pool. Syncs are taken in file order, so the
        /// file must list them by ascending time, or an early-listed late sync holds back the ones
        /// after it.
        /// </summary>
        private int syncIndex;

        #endregion

        /// <summary>
        /// Constructor accepting syncfile
        /// </summary>
        /// <param name="syncFile"></param>
        public SyncManager(string syncFile)
        {
            // Slots must exist before the worker starts, because AddRelevantSync and QuerySync
            // read their fields without null checks.
            for (int i = 0; i < relevantSyncs.Length; i++)
            {
                relevantSyncs[i] = new RelevantSync();
            }
           
            LoadSyncData(syncFile);
        }

        /// <summary>
        /// Method that runs on thread, keeps moment changes from happening and stores the changes
        /// </summary>
        public void Run()
        {
            threadRunning = true;
            while (threadRunning) // thread is signaled from scene class to run only when it is beneficial
            {
                // thread checks every sync and determines its potency
                double time = MusicManager.GetSongPositionInSeconds();
                if ( syncIndex < syncData.Count && time > syncData[syncIndex].syncTime) // if sync time has been reached
                {
                    AddRelevantSync(syncData[syncIndex]);
                    syncIndex++;
                }
            }
           
        }

        /// <summary>
        /// If set to true each scene that uses syncing (syncing settings have been defined) is able to query syncs from the syncmanager.
        /// </summary>
        /// <param name="e"></param>
        public static void UseMusicSyncing(bool e)
        {
            syncingEnabled = e;
        }

        /// <summary>
        /// Stops syncmanager thread from running. MUST be called manually because it is a worker thread.
        /// </summary>
        public void StopThread()
        {
            threadRunning = false;
        }

        /// <summary>
        /// Reads syncdata from .sync file and parses every sync
        /// Works only for text-files!
        /// Because syncwriting was implemented after the prologue was written, the file format is ugly (no centralized storing etc)
        /// </summary>
        /// <param name="filename"></param>
        private static void LoadSyncData(string filename)
        {
            // syncData is static, so constructing a second SyncManager appends its file's syncs to
            // those already held.
            string[] readText = File.ReadAllLines("data/" + filename);
            int splitIndex;
            double s;
            foreach (string line in readText)
			{
                string[] splitted = line.Split(new char[] {' '});
                splitIndex = 0;
                s = 0.0;

                // Line format is "track time", for example "3 12.5" for track 3 at 12.5 s. The
                // time is parsed with en-US so the decimal separator is '.' whatever the system
                // culture.
                if (!Int32.TryParse(splitted[0], out splitIndex))
                    Console.WriteLine("Syncdata(track number) parsing failed at: " + splitted[0]);
                if (splitted.Length < 2)
                    Console.WriteLine("Syncdata(sync time) parsing failed at: " + line);
                else if (!Double.TryParse(splitted[1], System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CreateSpecificCulture("en-US"), out s))
                    Console.WriteLine("Syncdata(sync time) parsing failed at: " + splitted[1]);

                // Zero doubles as "parse failed", so a line with track 0 or time 0.0 is skipped,
                // not stored.
                if (splitIndex != 0 && s != 0.0)
                    syncData.Add(new Sync(splitIndex, s));
			}
        }

        [MethodImpl(MethodImplOptions.Synchronized)] // the worker thread adds while the game thread queries
        private static void AddRelevantSync(Sync s)
        {
            for (int i = 0; i < relevantSyncs.Length; i++)
            {
                // A slot is reused when QuerySync freed it or when its sync has waited more than
                // 2.0 on its timer. If all five are taken and younger, the sync is dropped.
                if (relevantSyncs[i].freeToBeUsed || relevantSyncs[i].timeOfLife.CurrentTime > 2.0)
                {
                    relevantSyncs[i].syncData = s;
                    relevantSyncs[i].freeToBeUsed = false;
                    relevantSyncs[i].timeOfLife.Reset();
                    relevantSyncs[i].timeOfLife.Start();
                    return;
                }
            }

        }

        /// <summary>
        /// Query syncdata, the thread will do the potency-checks
        /// If sync with trackNumber has been fetched the sync is removed from relevant syncs list.
        /// </summary>
        /// <param name="trackNumber"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static bool QuerySync(int trackNumber)
        {
            // With syncing disabled every query fails, even if the worker has filled slots.
            if (!syncingEnabled) return false;

            for (int i = 0; i < relevantSyncs.Length; i++)
            {
                // An expired but not yet overwritten slot still matches here. Setting trackNumber
                // to -1 keeps a freed slot from matching again, so each sync answers true at most
                // once.
                if (relevantSyncs[i].syncData.trackNumber == trackNumber)
                {
                    relevantSyncs[i].syncData.trackNumber = -1;
                    relevantSyncs[i].freeToBeUsed = true;
                    return true;
                }
            }

            return false;
        }

    }
}
