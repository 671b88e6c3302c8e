// Stand-in for the Jypeli library's Timer: a clock in seconds whose Timeout the game raises
// when Interval has passed, at most once a frame, while the timer runs.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Jypeli
{
    public class Timer
    {
        private static readonly List<Timer> started = new List<Timer>();
        private readonly Stopwatch clock = new Stopwatch();
        private double lastTimeout;

        public double Interval { get; set; } = 1.0;

        public event Action Timeout;

        public double CurrentTime
        {
            get { return clock.Elapsed.TotalSeconds; }
        }

        public void Start()
        {
            clock.Start();
            lock (started)
            {
                if (!started.Contains(this))
                {
                    started.Add(this);
                }
            }
        }

        /// <summary>
        /// Sets the time back to zero; a running timer goes on running.
        /// </summary>
        public void Reset()
        {
            if (clock.IsRunning)
            {
                clock.Restart();
            }
            else
            {
                clock.Reset();
            }
            lastTimeout = 0.0;
        }

        internal static void UpdateAll()
        {
            Timer[] timers;
            lock (started)
            {
                timers = started.ToArray();
            }
            foreach (Timer timer in timers)
            {
                double now = timer.CurrentTime;
                if (timer.clock.IsRunning && timer.Timeout != null && now - timer.lastTimeout >= timer.Interval)
                {
                    timer.lastTimeout = now;
                    timer.Timeout();
                }
            }
        }
    }
}
