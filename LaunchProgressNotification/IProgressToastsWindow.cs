/*
 * Abstracts the toast window so ProgressNotifier can show, restore, close and reset it and run
 * work on its dispatcher.
 */
using System;
using System.Windows.Threading;

namespace LaunchProgressNotification
{
    public interface IProgressToastsWindow
    {
        event EventHandler OnClosingEvent;
        void Show();
        void Close();
        void UpdateProgressBar(int progressBarValue);
        void Restore();
        void Minimise();
        Dispatcher WindowDispatcher { get; }
    }
}
