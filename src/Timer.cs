using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace BrimeRio
{
    public class Timer
    {
        // A list of all the timers existing
        private static List<Timer> _lstTimers;

        private static List<Timer> lstTimers
        {
            get
            {
                if (_lstTimers == null)
                    _lstTimers = new List<Timer>();
                return _lstTimers;
            }
        }

        // Time since the start, which no change of day or clock setting turns back
        private static readonly Stopwatch Clock = Stopwatch.StartNew();

        private float fCreationTime;
        private float fNextIteration;

        public int Iterations { get; set; }

        public float Delay { get; set; }

        public Action Func { get; set; }

        private float fElapsed
        {
            get { return (float)Clock.Elapsed.TotalSeconds - fCreationTime; }
        }
        public static void Update()
        {
            // Iterate on a copy of the list just in case an iteration stops
            // another timer and therefore modifies our list.
            Timer[] tmpList = new Timer[lstTimers.Count];
            lstTimers.CopyTo(tmpList);

            foreach (Timer timer in tmpList)
                if (lstTimers.Contains(timer))
                    timer.UpdateTimer();
        }

        /// <summary>
        /// This is an example of how you can create a very simple no repetition
        /// use timer.
        /// </summary>
        /// <param name="delay">
        /// The amount of time until the timer will expire for the first and only time
        /// </param>
        /// <param name="func">
        /// Function to be called which takes no parameters. The easiest way of doing
        /// this is passing in a lambda expression
        /// </param>
        ///
        public static Timer Simple(float delay, Action func)
        {
            return Create(1, delay, func);
        }

        public static Timer Create(int reps, float delay, Action func)
        {
            Timer t = new Timer {Iterations = reps, Delay = delay, Func = func};
            t.Start();
            return t;
        }

        public void Start()
        {
            // Don't want any doubling up
            if (!lstTimers.Contains(this)) lstTimers.Add(this);
            
            fCreationTime = (float)Clock.Elapsed.TotalSeconds;
            fNextIteration = fCreationTime + Delay;
        }

        public void Stop()
        {
            if (lstTimers.Contains(this)) lstTimers.Remove(this);
        }

        private void UpdateTimer()
        {
            float fNow = (float)Clock.Elapsed.TotalSeconds;
            if (fNow >= fNextIteration)
            {
                // Will artifically pause thread if there is a lot of heavy function processing
                if (Func != null)
                {
                    Func();
                }

                fNextIteration = fNow + Delay;

                if (Iterations > 0)
                {
                    Iterations -= 1;
                    if (Iterations == 0) Stop();
                }
            }
        }

        public static void Clear()
        {
            foreach (Timer t in lstTimers.ToArray())
                t.Stop();
            lstTimers.Clear();
        }
    }
}
