using System.Timers;

namespace ZaldaRo.WindowsKeyMapper.Utility
{
    /// <summary>
    /// A throttle: once started it runs for TotalCounter ticks of RunOnEachMilliseconds each, then
    /// stops by itself; IsRunning tells whether the wait is still on.
    /// </summary>
    public class WaitWatch
    {
        private Timer timer;
        private long ticks;

        public int RunOnEachMilliseconds { get; set; } = 100;
        public long TotalCounter { get; set; } = 10;
        public bool IsRunning => timer != null;

        public void Start()
        {
            if (timer != null) return;
            ticks = 0;
            timer = new Timer(RunOnEachMilliseconds);
            timer.Elapsed += (s, e) => { if (++ticks >= TotalCounter) Stop(); };
            timer.Start();
        }

        public void Stop()
        {
            timer?.Dispose();
            timer = null;
        }
    }
}
