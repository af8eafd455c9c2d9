/*
 * View model for the header that summarises every notification card. The owner calls
 * UpdateProgressSummaryForLaunchStart when launches begin and UpdateProgressSummary after card
 * states change, passing aggregate flags and counts. These methods toggle the summary text, its
 * colour and the hide, abort-all, close-all and minimise buttons. UpdateProgressBar keeps a
 * running total of the card percentages and sends an average to the hosting window. The abort-all
 * and close-all commands only raise internal events for the owner to handle, while minimise acts
 * on the window directly.
 */
using LaunchProgressNotification.Resources;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace LaunchProgressNotification
{
    public class ProgressSummary : INotifyPropertyChanged
    {
        /// <summary>
        /// Running sum of every card's ProgressBarValue, kept up to date by UpdateProgressBar.
        /// </summary>
        int progressBarValue = 0;

        Visibility minimiseButtonVisibility = Visibility.Collapsed;
        Visibility progressToastSummaryVisibility = Visibility.Collapsed;
        Visibility abortAllButtonVisibility = Visibility.Collapsed;
        Visibility closeAllButtonVisibility = Visibility.Collapsed;
        Visibility hideAllButtonVisibility = Visibility.Collapsed;
        Visibility toastSummaryTextVisibility = Visibility.Collapsed;
        Visibility allResourcesLaunchedVisibility = Visibility.Collapsed;

        string toastSummaryText = ProgressNotificationResource.StartingAllResources;
        SolidColorBrush toastSummaryColor = new SolidColorBrush(Colors.Black);

        /// <summary>
        /// May be null; each use goes through ?. so nothing happens until a window is attached.
        /// </summary>
        internal IProgressToastsWindow ProgressToastsWindow { get; set; }

        /// <summary>
        /// Raised with a null EventArgs; subscribers must not read the args.
        /// </summary>
        internal event EventHandler AbortingAllLaunches;
        internal event EventHandler ClosingAllNotifications;

        public event PropertyChangedEventHandler PropertyChanged;

        public ICommand MinimiseNotificationsCommand { get; private set; }
        public ICommand AbortAllLaunchesCommand { get; private set; }
        public ICommand CloseAllNotificationsCommand { get; private set; }

        public Visibility MinimiseButtonVisibility
        {
            get { return minimiseButtonVisibility; }
            set
            {
                minimiseButtonVisibility = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MinimiseButtonVisibility"));
            }
        }

        public Visibility ProgressToastSummaryVisibility
        {
            get { return progressToastSummaryVisibility; }
            set
            {
                progressToastSummaryVisibility = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ProgressToastSummaryVisibility"));
            }
        }

        public Visibility AbortAllButtonVisibility
        {
            get { return abortAllButtonVisibility; }
            set
            {
                abortAllButtonVisibility = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("AbortAllButtonVisibility"));
            }
        }

        public Visibility CloseAllButtonVisibility
        {
            get { return closeAllButtonVisibility; }
            set
            {
                closeAllButtonVisibility = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("CloseAllButtonVisibility"));
            }
        }

        public Visibility HideAllButtonVisibility
        {
            get { return hideAllButtonVisibility; }
            set
            {
                hideAllButtonVisibility = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("HideAllButtonVisibility"));
            }
        }

        public Visibility AllResourcesLaunchedVisibility
        {
            get { return allResourcesLaunchedVisibility; }
            set
            {
                allResourcesLaunchedVisibility = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("AllResourcesLaunchedVisibility"));
            }
        }

        public Visibility ToastSummaryTextVisibility
        {
            get { return toastSummaryTextVisibility; }
            set
            {
                toastSummaryTextVisibility = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ToastSummaryTextVisibility"));
            }
        }

        public string ToastSummaryText
        {
            get { return toastSummaryText; }
            set
            {
                toastSummaryText = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ToastSummaryText"));
            }
        }

        public SolidColorBrush ToastSummaryColor
        {
            get { return toastSummaryColor; }
            set
            {
                toastSummaryColor = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ToastSummaryColor"));
            }
        }

        internal ProgressSummary()
        {
            MinimiseNotificationsCommand = new RelayCommand(MinimiseNotifications);
            AbortAllLaunchesCommand = new RelayCommand(AbortAllLaunches);
            CloseAllNotificationsCommand = new RelayCommand(CloseAllNotifications);
        }

        /// <summary>
        /// Resets the header to the starting look: black starting text, Hide all and Cancel all
        /// shown, and Close all and the launched banner hidden.
        /// </summary>
        internal void UpdateProgressSummaryForLaunchStart(int launchesInProgress, int toastsCount)
        {
            ToastSummaryText = ProgressNotificationResource.StartingAllResources;
            ToastSummaryColor = new SolidColorBrush(Colors.Black);
            HideAllButtonVisibility = Visibility.Visible;
            ToastSummaryTextVisibility = Visibility.Visible;
            AllResourcesLaunchedVisibility = Visibility.Collapsed;
            AbortAllButtonVisibility = Visibility.Visible;
            CloseAllButtonVisibility = Visibility.Collapsed;
            // Minimise is offered only for a single card that is still launching; for example, 1
            // launch and 1 toast shows it, while 1 launch and 2 toasts does not.
            MinimiseButtonVisibility = (launchesInProgress == 1 && toastsCount == 1) ? Visibility.Visible : Visibility.Collapsed;
            // The summary row appears only when more than one card is stacked.
            ProgressToastSummaryVisibility = (toastsCount > 1) ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// The blocks run in order and later ones overwrite earlier ones. For example, all failed
        /// with none running gives red all-failed text, Close all shown and Cancel all hidden. If
        /// allResourcesLaunched is also true, the text row is hidden in favour of the launched
        /// banner.
        /// </summary>
        internal void UpdateProgressSummary(bool allResourceLaunchesFailed, bool allResourcesLaunched, bool anyResourceLaunchFailed, int launchesInProgress, int toastsCount)
        {
            if (allResourceLaunchesFailed)
            {
                ToastSummaryText = ProgressNotificationResource.AllResourcesFailed;
                ToastSummaryColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#AB0000"));
                CloseAllButtonVisibility = Visibility.Visible;
                AbortAllButtonVisibility = Visibility.Collapsed;
            }

            // Full success swaps the summary text for the launched banner and Hide all for Close
            // all.
            if (allResourcesLaunched)
            {
                HideAllButtonVisibility = Visibility.Collapsed;
                ToastSummaryTextVisibility = Visibility.Collapsed;
                AllResourcesLaunchedVisibility = Visibility.Visible;
                CloseAllButtonVisibility = Visibility.Visible;
                AbortAllButtonVisibility = Visibility.Collapsed;
            }

            // Uses & on bools, which gives the same result as && here. Once nothing is running and
            // any launch failed, Close all replaces Cancel all; the all-failed text and colour are
            // shown only when no launch succeeded.
            if (launchesInProgress == 0 & anyResourceLaunchFailed)
            {
                if (allResourceLaunchesFailed)
                {
                    ToastSummaryText = ProgressNotificationResource.AllResourcesFailed;
                    ToastSummaryColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#AB0000"));
                }
                CloseAllButtonVisibility = Visibility.Visible;
                AbortAllButtonVisibility = Visibility.Collapsed;
            }

            // Recomputed on every update because both counts change as cards finish or close.
            MinimiseButtonVisibility = (launchesInProgress == 1 && toastsCount == 1) ? Visibility.Visible : Visibility.Collapsed;
            ProgressToastSummaryVisibility = (toastsCount > 1) ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Values outside 0 to 100 are ignored, and both the card and the total stay unchanged.
        /// </summary>
        internal void UpdateProgressBar(ProgressInfo notification, int progressBarValue, int launchesInProgress)
        {
            if (progressBarValue < 0 || progressBarValue > 100)
            {
                return;
            }

            // Subtracting the card's old value and adding its new one keeps the total equal to the
            // sum of all card values without iterating the cards. For example, with cards at 40
            // and 60 (total 100), moving the second to 80 gives 100 - 60 + 80 = 120.
            this.progressBarValue -= notification.ProgressBarValue;
            notification.ProgressBarValue = progressBarValue;
            this.progressBarValue += notification.ProgressBarValue;
         
            // Integer division truncates, so a total of 120 over 2 launches sends 60, and 121 over
            // 2 also sends 60. Zero launches sends 0, which avoids dividing by zero.
            ProgressToastsWindow?.UpdateProgressBar(launchesInProgress == 0 ? 0 : this.progressBarValue / launchesInProgress);
        }

        /// <summary>
        /// The command parameter is ignored.
        /// </summary>
        void MinimiseNotifications(object windowState)
        {
            ProgressToastsWindow?.Minimise();
        }


        void AbortAllLaunches(object commandParam)
        {
            AbortingAllLaunches?.Invoke(this, null);
        }

        void CloseAllNotifications(object commandParam)
        {
            ClosingAllNotifications?.Invoke(this, null);
        }
    }
}
