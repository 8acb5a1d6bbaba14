using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Selmevan.Amazon.Runer
{
    class Program
    {
        /// <summary>
        /// Starts the scheduler service and runs until Ctrl+C or SIGTERM. The process then ends even
        /// while the FreeRedis clients' scan threads (foreground threads) are still running.
        /// </summary>
        static void Main(string[] args)
        {
            var stop = new ManualResetEventSlim();
            using var sigint = PosixSignalRegistration.Create(PosixSignal.SIGINT, context => { context.Cancel = true; stop.Set(); });
            using var sigterm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, context => { context.Cancel = true; stop.Set(); });
            var runer = new TaskRuner();
            runer.OnStart();
            stop.Wait();
            runer.OnStop();
            Environment.Exit(0);
        }
    }
}
