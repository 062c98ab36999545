/*
 * Runs a stress mode chosen by the first argument and returns 0, or prints usage and returns 1.
 * Dummy mode runs on the calling thread, while cpu mode starts one WasteCPU thread per logical
 * processor and joins them all.
 */
using System;
using System.Threading;

namespace HwStressUtility
{
    /// <summary>
    /// コマンドラインの起動
    /// </summary>
    class Program
    {
        /// <summary>
        /// dummy または cpu を実行する
        /// </summary>
        internal static int Main(string[] args)
        {
            int sizeMB, count, seconds;
            // The argument count and mode are checked before parsing, so "dummy dir x 1" fails to
            // parse and falls through to usage.
            if (args.Length == 4 && args[0] == "dummy" && int.TryParse(args[2], out sizeMB) && int.TryParse(args[3], out count))
            {
                var dummy = new CreateDummyFile(args[1], sizeMB, count);
                dummy.Finish += (sender, e) => Console.WriteLine("dummy: finished");
                // Setting e.Cancel keeps the process alive, so Run can see the flag and return
                // normally.
                Console.CancelKeyPress += (sender, e) => { e.Cancel = true; dummy.Cancel = true; };
                dummy.Run();
                return 0;
            }
            if (args.Length == 2 && args[0] == "cpu" && int.TryParse(args[1], out seconds))
            {
                var wastes = new WasteCPU[Environment.ProcessorCount];
                var threads = new Thread[wastes.Length];
                for (int i = 0; i < wastes.Length; i++)
                {
                    wastes[i] = new WasteCPU(seconds);
                    threads[i] = new Thread(wastes[i].Run);
                    threads[i].Start();
                }
                Console.CancelKeyPress += (sender, e) => { e.Cancel = true; foreach (var waste in wastes) waste.Canceled = true; };
                // Main returns only after every worker thread has ended.
                foreach (var thread in threads) thread.Join();
                Console.WriteLine("cpu: finished");
                return 0;
            }
            Console.Error.WriteLine("usage: HwStressUtility dummy <folder> <sizeMB> <count> | cpu <seconds>");
            return 1;
        }
    }
}
