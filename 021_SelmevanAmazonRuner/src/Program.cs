using System.Runtime.InteropServices;
using System.Threading;

namespace Selmevan.Amazon.Runer
{
    class Program
    {
        /// <summary>
        /// Starts the scheduler service and runs until Ctrl+C or SIGTERM.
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
        }
    }
}
