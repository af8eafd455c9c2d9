using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using LaunchProgressNotification;

namespace LaunchProgressExample
{
    /// <summary>
    /// Does the native launcher's part, on Windows: creates the notifier, registers an abort
    /// handler, and feeds two launches on the UI thread; one completes and one fails. The program
    /// ends when the toast window closes with its last toast.
    /// </summary>
    class Program
    {
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        delegate void AbortHandler([MarshalAs(UnmanagedType.LPStr)] string transactionID);

        static readonly AbortHandler abortHandler = transactionID => Console.WriteLine("Abort requested: " + transactionID);

        [STAThread]
        static void Main()
        {
            var app = new Application { ShutdownMode = ShutdownMode.OnLastWindowClose };
            app.Startup += async (s, e) =>
            {
                IProgressNotifier notifier = new ProgressNotifier();
                notifier.RegisterLaunchAbortHandler(Marshal.GetFunctionPointerForDelegate(abortHandler));

                notifier.NotifyLaunch("TX-0001", "Office Desktop", @"C:\Missing\office.ico");
                notifier.NotifyLaunch("TX-0002", "Payroll App", null);
                await Task.Delay(1500);
                notifier.UpdateProgress("TX-0001", "Starting session", "Negotiating the connection", 40);
                notifier.UpdateProgress("TX-0002", "Payroll App", "Waiting for the server", 20);
                await Task.Delay(1500);
                notifier.UpdateProgress("TX-0001", "Almost there", "Logging on", 80);
                notifier.EnableDisableAbort("TX-0001", false);
                await Task.Delay(1500);
                notifier.NotifyLaunchComplete("TX-0001");
                notifier.NotifyLaunchError("TX-0002", "The server did not answer in time.");
            };
            app.Run();
        }
    }
}
