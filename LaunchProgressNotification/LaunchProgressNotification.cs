/*
 * Implements a COM-visible launch progress notifier that keeps a newest-first list of per-launch
 * entries, a count of launches still running, and a toast window opened on the first launch and
 * closed when the list empties. COM callers report launch start, progress, completion, errors and
 * abort state by transaction ID, while UI commands and summary events abort or close entries,
 * optionally calling a registered native abort function. A single CCM SDK wrapper is created by
 * the first notifier construction that succeeds, and its native session sharing callback fires the
 * static CCM.SharedSessionHandler. Every notifier that opens a window adds a handler there which
 * forwards the event to its own NotifyLaunchComplete on the window's dispatcher. All diagnostics
 * go through Tracer to one CDF trace provider.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows;
using System.Windows.Input;

namespace LaunchProgressNotification
{
    public static class Tracer
    {
        private static readonly CdfTrace.CdfTrace Cdf;
        private static readonly Guid LaunchProgressNotificationGuid;

        static Tracer()
        {
            LaunchProgressNotificationGuid = new Guid("2FDCC70D-78E0-46EE-B3DE-A560A110B09C");
            // Registers the provider under a fixed GUID and name; every Tracer call in this file
            // goes through this one instance.
            Cdf = new CdfTrace.CdfTrace(LaunchProgressNotificationGuid, "AppReceiver_LaunchProgressNotification");
        }

        public static bool Enabled
        {
            get
            {
                // WriteLine doesn't check this, so callers can use it to skip building messages
                // while tracing is off.
                return Cdf.Enabled;
            }
        }

        /// <summary>
        /// The category is passed through, but severity is always Information, so Error-category
        /// messages are still logged at Information severity.
        /// </summary>
        public static void WriteLine(CdfTrace.Category errType, string message)
        {
            Cdf.Trace(errType, CdfTrace.SeverityLevel.Information, message);
        }
    }

    public class CCMviaCCMSDK
    {
        /// <summary>
        /// Set only by OnSessionSharingEvent in this class and never reset here, so once true it
        /// stays true for this instance.
        /// </summary>
        private bool sessionSharingEventReceived;
        /// <summary>
        /// Gets or sets whether OnSessionSharingEvent was received.
        /// </summary>
        public bool SessionSharingEventReceived
        {
            get
            {
                return sessionSharingEventReceived;
            }
            set
            {
                sessionSharingEventReceived = value;
            }
        }

        /// <summary>
        /// Native code keeps only a function pointer, so this field keeps the delegate reachable as
        /// long as this object is; a collected delegate would leave that pointer dangling.
        /// </summary>
        private CCMSessionSharingEventCallbackFP sessionSharingEventCallBack;
        /// <summary>
        /// Static, so at most one subscription is made per AppDomain; a later instance that
        /// initialises doesn't subscribe its own callback.
        /// </summary>
        private static bool eventSubscribed = false;
        //If eventSubscribed is false, need to register all events
        public int ccmInitializeResult = -1;
        /// <summary>
        /// Only the finalizer assigns this, so it stays -1 on any instance still reachable.
        /// </summary>
        public int ccmUnInitializeResult = -1;

        /// <summary>
        /// CCMviaCCMSDK constructor
        /// </summary>
        public CCMviaCCMSDK(string connectionName)
        {
            // The return value is discarded; the outcome is visible only through
            // ccmInitializeResult and SessionSharingEventReceived.
            CCMInitialize(connectionName, true);
        }
        public int CCMInitialize(string connectionName, bool waitForEvents)
        {
            ccmInitializeResult = Initialize(connectionName);
            // Any result other than 0 or 65522, including the 65523 that Initialize substitutes
            // for an exception, is returned here with no subscription.
            if (ccmInitializeResult != 0 &&
            ccmInitializeResult !=
            65522)
            {
                return ccmInitializeResult;
            }
            if (waitForEvents && !eventSubscribed)
            {
                //Register the sessionsharing event
                sessionSharingEventCallBack = new
                CCMSessionSharingEventCallbackFP(this.OnSessionSharingEvent);
                this.CCMSubscribeSessionSharingEvents(sessionSharingEventCallBack,
                IntPtr.Zero);
                // Keeps the delegate alive across the native subscribe call; the field keeps it
                // alive afterwards.
                GC.KeepAlive(sessionSharingEventCallBack);
                // Set even though the subscribe result is only traced, so the subscription isn't
                // attempted again.
                eventSubscribed = true;
            }
            // Returned on both accepted paths, whether a subscription was made or skipped, so
            // callers can't tell the two apart from this value.
            return 65540;
        }
        ~CCMviaCCMSDK()
        {
            // The instance held by CCM is referenced from a static field, so this doesn't run for
            // it while that field holds it.
            ccmUnInitializeResult = Uninitialize();
        }
        public int Initialize(string connectionName)
        {
            try
            {
                // A missing CCMSDK.dll or entry point surfaces here as DllNotFoundException or
                // EntryPointNotFoundException and is mapped to 65523.
                return UnsafeNativeMethods.CCMInitialize(connectionName);
            }
            catch (Exception e)
            {
                Tracer.WriteLine(CdfTrace.Category.Error, "CCM Initialize failed: " + (e.Message));
                return 65523;
            }
        }
        public int Uninitialize()
        {
            return UnsafeNativeMethods.CCMUninitialize();
        }
        /// <summary>
        /// Handler for incoming sesion sharing events
        /// </summary>
        public void OnSessionSharingEvent(IntPtr ccmSessionSharingEventContext,
        string transactionId, Int32 ccmSessionID1, Int32 ccmSessionID2, Int32
        eventID)
        {
            // Called by native code through the subscribed function pointer; transactionId arrives
            // marshalled from an ANSI string as the callback delegate's LPStr attribute declares.
            Tracer.WriteLine(
                CdfTrace.Category.Debug,
                string.Format(
                    "OnSessionSharingEvent transactionId:{0}, ccmSessionID1:{1}, ccmSessionID2:{2}",
                    transactionId,
                    ccmSessionID1,
                    ccmSessionID2)
                );
            SessionSharingEventReceived = true;
            // Raised on the native caller's thread; SharedSessionHandler is null while no
            // ProgressNotifier has a toast window open.
            CCM.SharedSessionHandler?.Invoke(transactionId);
            GC.KeepAlive(ccmSessionSharingEventContext);
        }
        /// <summary>
        /// Wraps the CCMSubscribeSessionSharingEvents method
        /// </summary>
        public void CCMSubscribeSessionSharingEvents(Delegate
        onSessionSharingEventsCallBackFC, IntPtr pContext)
        {
            // The native result is only traced, not returned, so callers can't detect a failed
            // subscription.
            int result =
            UnsafeNativeMethods.CCMSubscribeSessionSharingEvents(onSessionSharingEventsCallBackFC,
            pContext);
            Tracer.WriteLine(CdfTrace.Category.Debug, "CCMSubscribeSessionSharingEvents result = " +
            result.ToString());
        }
    }

    public static class CCM
    {
        /// <summary>
        /// Multicast: each ProgressNotifier that opens a toast window adds its own handler, so one
        /// session sharing event reaches all of them.
        /// </summary>
        public static Action<string> SharedSessionHandler;
        /// <summary>
        /// Serialises LaunchEx so concurrent notifier constructors create at most one SDK wrapper.
        /// </summary>
        private static readonly object lockObject = new object();
        /// <summary>
        /// Never cleared here; if construction throws it stays null and the next LaunchEx tries
        /// again.
        /// </summary>
        private static CCMviaCCMSDK ccmsdk = null;
        //Adding a catch block since CCM initialization throws a error if already uninitialized or initialized in case of launchex
        public static int LaunchEx()
        {
            lock (lockObject)
            {
                try
                {
                    if (ccmsdk == null)
                    {
                        ccmsdk = new CCMviaCCMSDK("ReceiverControlPanel");
                    }
                    // Also returned when the native initialise gave an error code, because the
                    // constructor discards CCMInitialize's result; a native result of 5 still
                    // yields 0 here.
                    return 0;
                }
                catch (Exception e)
                {
                    Tracer.WriteLine(CdfTrace.Category.Error, "CCM LaunchEx failed: " + e.Message);
                    // Only an exception escaping the wrapper's constructor gives 100; exceptions
                    // from the native initialise call are already turned into a code by
                    // Initialize.
                    return 100;
                }
            }
        }
    }

    /// <summary>
    /// ClassInterfaceType.None exposes no generated class interface, so COM clients use this class
    /// through IProgressNotifier; the fixed GUID is its CLSID.
    /// </summary>
    [Guid("5585635D-1617-3079-983F-7DA3E3FD5573")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class ProgressNotifier : IProgressNotifier
    {
        /// <summary>
        /// Signature that RegisterLaunchAbortHandler marshals the native abort function pointer to.
        /// </summary>
        private delegate void AbortLaunchCallback(string transactionID);
        /// <summary>
        /// How long a completed launch's toast stays before NotifyLaunchComplete's timer removes
        /// it.
        /// </summary>
        private const int ACTIVE_TOAST_SHOW_DURATION_SEC = 3;
        /// <summary>
        /// Launches started but not yet completed, failed or aborted; each entry's
        /// IsLaunchInProgress flag limits it to one decrement.
        /// </summary>
        private int launchesInProgress = 0;
        /// <summary>
        /// Window supplied by the caller; when null, NotifyLaunch creates a ProgressToastsStack
        /// instead.
        /// </summary>
        private IProgressToastsWindow progressToastsWindow;
        /// <summary>
        /// The currently open window, or null when none is open; NotifyLaunch opens one on demand,
        /// and RemoveNotification and OnWindowClosing clear it.
        /// </summary>
        private IProgressToastsWindow progressToastsStack;
        /// <summary>
        /// Null until RegisterLaunchAbortHandler succeeds; AbortLaunch skips the native call while
        /// it is null.
        /// </summary>
        private AbortLaunchCallback abortLaunch;
        /// <summary>
        /// Kept so this exact delegate instance can be removed from CCM.SharedSessionHandler when
        /// the window closes.
        /// </summary>
        private Action<string> sharedSessionHandler;
        public ICommand AbortLaunchCommand { get; private set; }
        public ICommand CloseNotificationCommand { get; private set; }
        public ProgressSummary ProgressSummary { get; private set; } = new ProgressSummary();

        /// <summary>
        /// Newest first: NotifyLaunch inserts at index 0, so lookups by transaction ID find the
        /// latest entry when an ID repeats.
        /// </summary>
        public ObservableCollection<ProgressInfo> ProgressNotifications { get; set; } = new ObservableCollection<ProgressInfo>();

        public int LaunchesInProgress
        {
            get
            {
                return launchesInProgress;
            }
            set
            {
                launchesInProgress = value;
            }
        }

        /// <summary>
        /// COM activation uses this parameterless constructor, which leaves window creation to
        /// NotifyLaunch.
        /// </summary>
        public ProgressNotifier() : this(null){ }

        public ProgressNotifier(IProgressToastsWindow progressToastsWindow)
        {
            // A failed CCM binding is only traced; the notifier still works, but no session
            // sharing events reach it.
            if (CCM.LaunchEx() != 0)
            {
                Tracer.WriteLine(CdfTrace.Category.Error, "CCM Binding failed");
            }
            this.progressToastsWindow = progressToastsWindow;
            AbortLaunchCommand = new RelayCommand(AbortLaunch);
            CloseNotificationCommand = new RelayCommand(CloseNotification);

            ProgressSummary.AbortingAllLaunches += AbortingAllLaunchesEventHandler;
            ProgressSummary.ClosingAllNotifications += ClosingAllNotificationsEventHandler;
        }

        public void NotifyLaunch(string transactionID, string resourceName, string iconPath)
        {
            Tracer.WriteLine(CdfTrace.Category.Debug, "Notify Launch: " + transactionID);

            // Inserted first so ProgressNotifications[0] below is this launch; a repeated
            // transactionID adds a second entry instead of replacing the first.
            ProgressNotifications.Insert(0, new ProgressInfo(transactionID, resourceName, iconPath));

            // A window is opened only if none is open; later launches reuse it until the list
            // empties or the window closes.
            if (progressToastsStack == null)
            {
                progressToastsStack = progressToastsWindow ?? new ProgressToastsStack(this);
                progressToastsStack.OnClosingEvent += OnWindowClosing;
                ProgressSummary.ProgressToastsWindow = progressToastsStack;
                // Session sharing events arrive on the native thread. While the window is open
                // they are handed to NotifyLaunchComplete on its dispatcher; closing it unsubscribes,
                // so the static handler keeps no closed notifier alive.
                System.Windows.Threading.Dispatcher windowDispatcher = progressToastsStack.WindowDispatcher;
                // Captures the dispatcher rather than the window; Invoke blocks the native caller
                // until NotifyLaunchComplete has run on the UI thread.
                sharedSessionHandler = sharedTransactionID => windowDispatcher.Invoke(() => NotifyLaunchComplete(sharedTransactionID));
                CCM.SharedSessionHandler += sharedSessionHandler;
                progressToastsStack.Show();
            }
            // Counted after any window setup, so with two launches running this makes 3, and the
            // summary sees 3 running out of the list's count.
            launchesInProgress++;
            ProgressSummary.UpdateProgressSummaryForLaunchStart(launchesInProgress, ProgressNotifications.Count);
            // Brings a minimised window back each time a launch starts.
            progressToastsStack.Restore();
            ProgressSummary.UpdateProgressBar(ProgressNotifications[0], 0, launchesInProgress);
        }

        /// <summary>
        /// Runs on the window's closing event: detaches the session sharing handler and resets the
        /// list, count and bar, so the next NotifyLaunch opens a fresh window with clean state.
        /// </summary>
        private void OnWindowClosing(object sender, EventArgs e)
        {
            CCM.SharedSessionHandler -= sharedSessionHandler;
            ProgressNotifications.Clear();
            launchesInProgress = 0;
            progressToastsStack.UpdateProgressBar(0);
            progressToastsStack = null;
        }

        public void UpdateProgress(string transactionID, string message, string messageDetail, int progressBarValue)
        {
            // Unknown IDs are ignored without a trace, unlike completion and error, which log
            // them.
            ProgressInfo launchVM =
                ProgressNotifications.FirstOrDefault(x => x.TransactionID == transactionID);

            if (launchVM != null)
            {
                // The old status is kept when the message is blank or only repeats the resource
                // name, ignoring case and outer spaces; message " app " for resource "App" leaves
                // LaunchStatusMessage unchanged.
                if (!string.IsNullOrWhiteSpace(message) && !string.Equals(message.Trim(), launchVM.ResourceName.Trim(), StringComparison.OrdinalIgnoreCase))
                {
                    launchVM.LaunchStatusMessage = message;
                }
                // Details are always overwritten, even with null or empty text.
                launchVM.LaunchStatusDetails = messageDetail;
                ProgressSummary.UpdateProgressBar(launchVM, progressBarValue, launchesInProgress);
            }
        }

        public void NotifyLaunchComplete(string transactionID)
        {
            Tracer.WriteLine(CdfTrace.Category.Debug, "Notify Launch Complete: " + transactionID);
            var notification = ProgressNotifications.FirstOrDefault(x => x.TransactionID == transactionID);

            if (notification == null)
            {
                Tracer.WriteLine(CdfTrace.Category.Error, "Notify Launch Complete: " + transactionID + " not found");
                return;
            }
            // The flag makes a repeated completion, or a completion after an error, leave the
            // count alone.
            if (notification.IsLaunchInProgress)
            {
                launchesInProgress--;
                notification.IsLaunchInProgress = false;
            }
            // Session sharing events are handed here on the window's dispatcher (see NotifyLaunch),
            // so the lookup and the count above stay on the UI thread; a notification is only
            // found while its toast window is open.
            progressToastsStack.WindowDispatcher.Invoke(() =>
            {
                progressToastsStack.Restore();
                ProgressSummary.UpdateProgressBar(notification, 0, launchesInProgress);
                notification.SetActiveState();
                UpdateProgressSummary();

                // The timer is created on the dispatcher thread, so Tick runs there too; stopping
                // it in the first Tick means the removal happens once.
                var timer = new System.Windows.Threading.DispatcherTimer()
                {
                    Interval = TimeSpan.FromSeconds(ACTIVE_TOAST_SHOW_DURATION_SEC)
                };
                timer.Tick += (s, e) =>
                {
                    // If the user has already closed the entry, Remove finds nothing, but the
                    // summary is still refreshed and an empty list still closes the window.
                    RemoveNotification(notification);
                    timer.Stop();
                };
                timer.Start();
            });
        }

        public void NotifyLaunchError(string transactionID, string errorMessage)
        {
            Tracer.WriteLine(CdfTrace.Category.Debug, "Notify Launch Error: " + transactionID);

            var notification = ProgressNotifications.FirstOrDefault(x => x.TransactionID == transactionID);

            if (notification == null)
            {
                Tracer.WriteLine(CdfTrace.Category.Error, "Notify Launch Error: " + transactionID + " not found");
                return;
            }
            // Unlike completion, an error starts no removal timer; the entry stays until it is
            // closed on its own or by close-all.
            notification.SetErrorState(errorMessage);
            progressToastsStack.Restore();
            if (notification.IsLaunchInProgress)
            {
                launchesInProgress--;
                notification.IsLaunchInProgress = false;
            }
            UpdateProgressSummary();
            ProgressSummary.UpdateProgressBar(notification, 0, launchesInProgress);
        }

        public void EnableDisableAbort(string transactionID, bool isEnabled)
        {
            ProgressInfo launchVM =
                            ProgressNotifications.FirstOrDefault(x => x.TransactionID == transactionID);

            if (launchVM != null)
            {
                launchVM.SetAbortButtonState(isEnabled);
            }
        }

        public void RegisterLaunchAbortHandler(IntPtr functionPtr)
        {
            try
            {
                // If this throws, any handler registered earlier stays in place.
                abortLaunch = (AbortLaunchCallback)Marshal.GetDelegateForFunctionPointer(
                functionPtr,
                typeof(AbortLaunchCallback));
            }
            catch (Exception e)
            {
                Tracer.WriteLine(CdfTrace.Category.Error, "Failed to register launch abort handler : " + e.Message);
            }
        }

        private void AbortLaunch(object transactionID)
        {
            // The native abort is sent before the lookup, so it goes out even when no entry has
            // this ID; the ID is the command parameter's ToString text.
            abortLaunch?.Invoke(transactionID.ToString());

            ProgressInfo launchVM =
                    ProgressNotifications.FirstOrDefault(x => x.TransactionID == transactionID.ToString());

            // launchVM is null if no entry has this ID, for example once its toast is gone.
            if (launchVM == null)
            {
                return;
            }
            if (launchVM.IsLaunchInProgress)
            {
                launchesInProgress--;
                launchVM.IsLaunchInProgress = false;
            }
            ProgressSummary.UpdateProgressBar(launchVM, 0, launchesInProgress);
            // Removing the last entry closes the window through RemoveNotification.
            RemoveNotification(launchVM);
        }

        private void AbortingAllLaunchesEventHandler(object sender, EventArgs e)
        {
            // Checking in reverse, because there is a chance we remove from the list
            for (int i = ProgressNotifications.Count - 1; i >= 0; i--)
            {
                // Only entries with abort enabled are aborted; the rest stay in the list, so the
                // window stays open if any remain.
                if (ProgressNotifications[i].IsAbortEnabled)
                {
                    AbortLaunch(ProgressNotifications[i].TransactionID);
                }
            }
        }

        private void CloseNotification(object transactionID)
        {
            ProgressInfo launchVM =
                    ProgressNotifications.FirstOrDefault(x => x.TransactionID == transactionID.ToString());

            // An unknown ID passes null, which Remove ignores; launchesInProgress is not changed
            // here, even if the entry is still running.
            RemoveNotification(launchVM);
        }

        private void ClosingAllNotificationsEventHandler(object sender, EventArgs e)
        {
            // Checking in reverse, because there is a chance we remove from the list
            for (int i = ProgressNotifications.Count - 1; i >= 0; i--)
            {
                // Each removal refreshes the summary; the last one closes the window and clears
                // progressToastsStack.
                RemoveNotification(ProgressNotifications[i]);
            }
        }

        private void RemoveNotification(ProgressInfo notification)
        {
            ProgressNotifications.Remove(notification);
            UpdateProgressSummary();
            // The null-conditional covers calls made when no window is open, such as a completion
            // timer firing after close-all.
            if (ProgressNotifications.Count == 0)
            {
                progressToastsStack?.Close();
                progressToastsStack = null;
            }
        }

        private void UpdateProgressSummary()
        {
            // All is true on an empty list, so with no entries both the all-failed and
            // all-succeeded flags are true; one Failure entry and one Success entry give false,
            // false, true.
            ProgressSummary.UpdateProgressSummary(
                ProgressNotifications.All((p) => p.LaunchStatus == ProgressInfo.LaunchStatusOptions.Failure),
                ProgressNotifications.All((p) => p.LaunchStatus == ProgressInfo.LaunchStatusOptions.Success),
                ProgressNotifications.Any((p) => p.LaunchStatus == ProgressInfo.LaunchStatusOptions.Failure),
                launchesInProgress,
                ProgressNotifications.Count
            );
        }
    }

    //---------------------------------C++ CCM SDK invocations - Start  --------------------------------

    // A delegate used as the callback interface between the CCM SDK and the
    // calling client.
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate void CCMSessionSharingEventCallbackFP(
        IntPtr CCMSessionSharingEventContext,
        [In] [MarshalAs(UnmanagedType.LPStr)] string TransactionId,
        [In] Int32 CCMSessionID1,
        [In] Int32 CCMSessionID2,
        [In] Int32 CCMEventID);

    /// <summary>
    /// Names the success value of the event ID passed to the session sharing callback.
    /// </summary>
    public enum CCMSessionSharingEventID : int
    { CCMSessionSharingEvent_Success = 0 }

    // This class suppresses stack walks for unmanaged code permission.
    // (System.Security.SuppressUnmanagedCodeSecurityAttribute is applied to this class.)
    // This class is for methods that are potentially dangerous. Any caller of these methods
    // must perform a full security review to make sure that the usage is secure because no
    // stack walk will be performed.
    [SuppressUnmanagedCodeSecurity]
    public static class UnsafeNativeMethods
    {

        /// <summary>
        /// The string is marshalled as an ANSI LPStr, because the explicit MarshalAs overrides
        /// CharSet.Auto.
        /// </summary>
        [DllImport("CCMSDK.dll", EntryPoint = "CCMInitialize", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int CCMInitialize([In][MarshalAs(UnmanagedType.LPStr)] string pwcConnectionName);

        /// <summary>
        /// Called only from the CCMviaCCMSDK finalizer.
        /// </summary>
        [DllImport("CCMSDK.dll", EntryPoint = "CCMUninitialize", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int CCMUninitialize();

        /// <summary>
        /// The delegate is passed as a native function pointer that is valid only while the
        /// delegate is reachable, which is why CCMviaCCMSDK keeps it in a field.
        /// </summary>
        [DllImport("CCMSDK.dll", EntryPoint = "CCMSubscribeSessionSharingEvents", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern int CCMSubscribeSessionSharingEvents(
            Delegate CCMSessionSharingEventCallbackFP,
            IntPtr pContext);
    }
    //---------------------------------C++ CCM SDK invocations - End--------------------------------

}
