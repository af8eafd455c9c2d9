/*
 * View model for one launch notification card, bound by the views through INotifyPropertyChanged.
 * The constructor fills the identity fields and puts the card in the launching state.
 * SetLaunchingState, SetActiveState and SetErrorState then switch the card between states by
 * setting groups of visibility properties, and each setter raises PropertyChanged. LaunchStatus
 * records the outcome without raising a notification. The copy command puts the transaction ID on
 * the clipboard and shows a "copied" popover for three seconds.
 */
using LaunchProgressNotification.Resources;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace LaunchProgressNotification
{
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class ProgressInfo : INotifyPropertyChanged
    {
        /// <summary>
        /// Packaged icon used when the given icon path does not name an existing file.
        /// </summary>
        const string DEFAULT_ICON_PATH = "pack://application:,,,/LaunchProgressNotification;component/Resources/workspace.ico";
        public event PropertyChangedEventHandler PropertyChanged;

        public ProgressInfo(string transactionID, string resourceName, string iconPath)
        {
            TransactionID = transactionID;
            ResourceName = resourceName;
            // File.Exists returns false for a null or empty path, so those also fall back to the
            // packaged icon.
            IconPath = File.Exists(iconPath) ? iconPath : DEFAULT_ICON_PATH;
            // A new card starts as launching. This flag and ProgressBarValue raise no change
            // notification; the views follow the state visibilities that the Set*State methods set.
            IsLaunchInProgress = true;
            SetLaunchingState();
            CopyTransactionIDCommand = new RelayCommand(CopyTransactionID);
        }

        public ICommand CopyTransactionIDCommand { get; private set; }

        public string TransactionID { get; set; }

        public bool IsLaunchInProgress { get; set; }

        public string ResourceName { get; set; }

        public string IconPath { get; set; }

        /// <summary>
        /// Last percentage reported for this card; ProgressSummary.UpdateProgressBar reads it to
        /// remove the old value from its running total before storing the new one.
        /// </summary>
        public int ProgressBarValue { get; set; }

        string launchStatusMessage;
        public string LaunchStatusMessage
        {
            get
            {
                return launchStatusMessage;
            }
            set
            {
                launchStatusMessage = value;
                NotifyPropertyChanged("LaunchStatusMessage");
            }
        }

        SolidColorBrush launchStatusMessageColor = new SolidColorBrush(Colors.Black);
        public SolidColorBrush LaunchStatusMessageColor
        {
            get
            {
                return launchStatusMessageColor;
            }
            set
            {
                launchStatusMessageColor = value;
                NotifyPropertyChanged("LaunchStatusMessageColor");
            }
        }

        string launchStatusDetails;
        public string LaunchStatusDetails
        {
            get
            {
                return launchStatusDetails;
            }
            set
            {
                launchStatusDetails = value;
                NotifyPropertyChanged("LaunchStatusDetails");
            }
        }

        Visibility errorStateControlsVisibility = Visibility.Collapsed;
        public Visibility ErrorStateControlsVisibility
        {
            get
            {
                return errorStateControlsVisibility;
            }
            set
            {
                errorStateControlsVisibility = value;
                NotifyPropertyChanged("ErrorStateControlsVisibility");
            }
        }

        Visibility expanderVisibility = Visibility.Collapsed;
        public Visibility ExpanderVisibility
        {
            get
            {
                return expanderVisibility;
            }
            set
            {
                expanderVisibility = value;
                NotifyPropertyChanged("ExpanderVisibility");
            }
        }

        Visibility launchingStateVisible = Visibility.Collapsed;
        public Visibility LaunchingStateVisible
        {
            get
            {
                return launchingStateVisible;
            }
            set
            {
                launchingStateVisible = value;
                NotifyPropertyChanged("LaunchingStateVisible");
            }
        }

        Visibility activeStateVisible = Visibility.Collapsed;
        public Visibility ActiveStateVisible
        {
            get
            {
                return activeStateVisible;
            }
            set
            {
                activeStateVisible = value;
                NotifyPropertyChanged("ActiveStateVisible");
            }
        }

        Visibility copiedPopoverVisibility = Visibility.Collapsed;
        public Visibility CopiedPopoverVisibility
        {
            get
            {
                return copiedPopoverVisibility;
            }
            set
            {
                copiedPopoverVisibility = value;
                NotifyPropertyChanged("CopiedPopoverVisibility");
            }
        }

        Visibility closeButtonVisibility = Visibility.Collapsed;
        public Visibility CloseButtonVisibility
        {
            get
            {
                return closeButtonVisibility;
            }
            set
            {
                closeButtonVisibility = value;
                NotifyPropertyChanged("CloseButtonVisibility");
            }
        }

        /// <summary>
        /// Starts true, so a new card can be aborted until SetAbortButtonState(false) is called.
        /// </summary>
        bool isAbortEnabled = true;
        public bool IsAbortEnabled
        {
            get
            {
                return isAbortEnabled;
            }
            set
            {
                isAbortEnabled = value;
                NotifyPropertyChanged("IsAbortEnabled");
            }
        }

        public enum LaunchStatusOptions
        {
            Success,
            Failure,
            InProgress
        }

        /// <summary>
        /// Plain field with no change notification; ProgressSummary-side logic can read it to count
        /// successes and failures.
        /// </summary>
        LaunchStatusOptions launchStatus = LaunchStatusOptions.InProgress;
        public LaunchStatusOptions LaunchStatus
        {
            get
            {
                return launchStatus;
            }
            set
            {
                launchStatus = value;
            }
        }

        /// <summary>
        /// Both the short message and the details text show the connecting text. This method does
        /// not touch the status colour, the error controls, ActiveStateVisible or LaunchStatus.
        /// </summary>
        public void SetLaunchingState()
        {
            LaunchStatusMessage = ProgressNotificationResource.ConnectingToResource;
            LaunchStatusDetails = ProgressNotificationResource.ConnectingToResource;

            LaunchingStateVisible = Visibility.Visible;
            ExpanderVisibility = Visibility.Visible;
            CloseButtonVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Shows the failure text in dark red, puts the caller's message in the details, and shows
        /// the close button so the card can be dismissed. The expander stays visible so the message
        /// can be read.
        /// </summary>
        public void SetErrorState(string errorMessage)
        {
            LaunchStatusMessage = ProgressNotificationResource.ResourceLaunchFailure;
            LaunchStatusMessageColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#AB0000"));
            LaunchStatusDetails = errorMessage;

            ErrorStateControlsVisibility = Visibility.Visible;
            LaunchingStateVisible = Visibility.Collapsed;
            ExpanderVisibility = Visibility.Visible;
            CloseButtonVisibility = Visibility.Visible;

            LaunchStatus = LaunchStatusOptions.Failure;
        }

        /// <summary>
        /// Hides the expander and error controls and shows the close button; LaunchStatusMessage
        /// keeps whatever text it already had.
        /// </summary>
        public void SetActiveState()
        {
            LaunchingStateVisible = Visibility.Collapsed;
            ActiveStateVisible = Visibility.Visible;

            ErrorStateControlsVisibility = Visibility.Collapsed;
            ExpanderVisibility = Visibility.Collapsed;
            CloseButtonVisibility = Visibility.Visible;

            LaunchStatus = LaunchStatusOptions.Success;
        }

        public void SetAbortButtonState(bool isEnabled)
        {
            IsAbortEnabled = isEnabled;
        }

        /// <summary>
        /// The visibility guard means repeated clicks while the popover is shown copy again but
        /// start no second timer, so the popover still closes 3 seconds after the first click.
        /// </summary>
        void CopyTransactionID(object o)
        {
            Clipboard.SetText(TransactionID);

            if (CopiedPopoverVisibility != Visibility.Visible)
            {
                CopiedPopoverVisibility = Visibility.Visible;

                var timer = new DispatcherTimer
                {
                    Interval = TimeSpan.FromSeconds(3)
                };

                // Stopping inside the first Tick makes the timer fire once.
                timer.Tick += (s, e) =>
                {
                    CopiedPopoverVisibility = Visibility.Collapsed;
                    timer.Stop();
                };

                timer.Start();
            }
        }

        void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
