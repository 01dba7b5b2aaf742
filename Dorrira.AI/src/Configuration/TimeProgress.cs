/*
 * Counts timer ticks at a fixed interval and reports elapsed time as ticks multiplied by the
 * interval. Start creates the timer only once and resets TickCount only then, so a Start after
 * Close resumes the count. Each tick writes the signal time to the console, increments TickCount
 * and calls OnTimeProgress on a thread-pool thread. Close stops ticking and drops the callback,
 * and Dispose also releases the timer.
 */
using System;
using Timer = System.Timers.Timer;

namespace Dorrira.AI.Configuration
{
    public class TimeProgress:IDisposable
    {
        private Timer timer;
        public long IntervalInMilliSeconds { get; set; }=100;
        public long TotalSlots { get; set; }=1000;
        
        public long TickCount { get; set; }
        public string Name { get; set; }

        public TimeProgress() 
        { 
        }
        public TimeProgress(string name,int interval = 100, int slots = 1000)
        {
            this.Name = name;
            this.IntervalInMilliSeconds = interval;
            this.TotalSlots = slots;
        }
        public  string Start()
        {
            if (timer == null)
            {
                TickCount = 0;
                // AutoReset defaults to true, so Elapsed fires repeatedly at this interval until
                // Stop.
                timer = new Timer(this.IntervalInMilliSeconds);
                timer.Elapsed += (s, e) =>
                {
                    Console.Write(e.SignalTime);
                    TickCount++;
                    this.OnTimeProgress?.Invoke(this);
                };
            }
            timer.Start();
            // Example: 50 ticks at 100 ms reports Total : 5000 milliseconds. Directly after the
            // first Start it reports 0.
            return $"Timer started: Tick count: {this.TickCount} with gap of {this.IntervalInMilliSeconds} milliseconds: Total : {this.TickCount * this.IntervalInMilliSeconds} milliseconds ";
        }
        public Action<TimeProgress> OnTimeProgress;

        public string Report()
        {
            return $"Time elapsed: Tick count: {this.TickCount} with gap of {this.IntervalInMilliSeconds} milliseconds: Total : {this.TickCount * this.IntervalInMilliSeconds} milliseconds ";
        }
        public void Close()
        {
            timer?.Stop();
            this.OnTimeProgress = null;
        }

        public void Dispose()
        {
            Close();
            timer?.Dispose();
        }
    }
}
