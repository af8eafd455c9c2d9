/*
 * Defines the dual COM interface a native host uses to report each launch's start, progress,
 * completion, error and abort state by transaction ID.
 */
using System;
using System.Runtime.InteropServices;

namespace LaunchProgressNotification
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IProgressNotifier
    {
        void NotifyLaunch(string transactionID, string resourceName, string iconPath);
        void UpdateProgress(string transactionID, string message, string messageDetail, int progressBarValue);
        void NotifyLaunchComplete(string transactionID);
        void NotifyLaunchError(string transactionID, string errorMessage);
        void EnableDisableAbort(string transactionID, bool isEnabled);
        /// <summary>
        /// The implementation turns this native function pointer into a delegate that it calls with
        /// a transaction ID on abort.
        /// </summary>
        void RegisterLaunchAbortHandler(IntPtr functionPtr);
    }
}
