// Stand-in for Leslie Sanford's "Multimedia Timer" (namespace Multimedia): a periodic timer
// whose Tick is raised on its own background thread every Period milliseconds.
using System;
using System.Diagnostics;
using System.Threading;

namespace Multimedia
{
    public class Timer : IDisposable
    {
        private Thread thread;
        private volatile bool running;
        private int period = 1;

        public event EventHandler Tick;

        /// <summary>Time between two Ticks, in milliseconds.</summary>
        public int Period
        {
            get { return period; }
            set
            {
                if (value < 1) throw new ArgumentOutOfRangeException("Period");
                period = value;
            }
        }

        public bool IsRunning
        {
            get { return running; }
        }

        public void Start()
        {
            if (running) return;
            running = true;
            thread = new Thread(Run) { IsBackground = true, Priority = ThreadPriority.Highest, Name = "Multimedia.Timer" };
            thread.Start();
        }

        public void Stop()
        {
            running = false;
            if (thread != null && thread != Thread.CurrentThread) thread.Join();
            thread = null;
        }

        public void Dispose()
        {
            Stop();
        }

        private void Run()
        {
            // Ticks are scheduled against a stopwatch, so a late Tick does not shift the ones after it.
            var sw = Stopwatch.StartNew();
            long next = period;
            while (running)
            {
                long wait = next - sw.ElapsedMilliseconds;
                if (wait > 0) Thread.Sleep((int)wait);
                else
                {
                    next += period;
                    if (next < sw.ElapsedMilliseconds) next = sw.ElapsedMilliseconds + period;
                    var h = Tick;
                    if (h != null) h(this, EventArgs.Empty);
                }
            }
        }
    }
}
