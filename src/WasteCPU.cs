/*
 * Keeps the calling thread busy with repeated sine calculations until a given number of seconds
 * has passed or Canceled is set. Run works in batches of 1000 iterations and checks the clock and
 * the flag only between batches.
 */
using System;


namespace HwStressUtility
{
    class WasteCPU
    {
        private int _runningSecond;
        private bool _canceled;

        public WasteCPU(int runningSecond)
        {
            _runningSecond = runningSecond;
            _canceled = false;
        }

        public bool Canceled
        {
            get
            {
                return _canceled;
            }
            set
            {
                _canceled = value;
            }
        }

        public void Run()
        {
            double a, b;
            b = a = 0;
            System.Diagnostics.Stopwatch globalTime = new System.Diagnostics.Stopwatch();
            globalTime.Start();
            double elapsedSecond;
            // A do-while always runs at least one batch, even when the limit is zero or negative.
            do
            {
                for (int i = 0; i < 1000; ++i)
                {
                    a = 0.000001;
                    b = Math.Sin(a);
                    b += 0.00001;
                }
                // Stopwatch ticks over Frequency gives seconds; for example, 30,000,000 ticks at
                // 10,000,000 per second gives 3.0.
                elapsedSecond = (double)globalTime.ElapsedTicks / System.Diagnostics.Stopwatch.Frequency;
            }
            while (elapsedSecond < _runningSecond && !_canceled);
        }
    }
}
