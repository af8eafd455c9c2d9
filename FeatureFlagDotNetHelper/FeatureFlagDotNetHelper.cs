/*
 * Loads a native feature-flag library at run time and exposes its exports as ordinary C# methods
 * on one shared instance. Init finds the library in one of three places, in this order: a folder
 * the caller passes in; otherwise an install folder read from the registry; then two folders
 * relative to the application's base directory. It loads the library with LoadLibrary, resolves
 * each export with GetProcAddress and wraps each address in a typed delegate kept in a private
 * field. Binding is all-or-nothing: if any export is missing, no delegate is stored and Init
 * returns false. Each query method calls its own delegate when it is set and otherwise, or when
 * the call throws, returns a fixed default, which is true for some flags and false for others.
 * Init must run before the queries, because until it succeeds every query returns only its
 * default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace FeatureFlagDotNetHelper
{
    /// <summary>
    /// Sealed, with a private constructor, so the instance from GetFeatureFlagHelper is the only
    /// way to reach the bound delegates. The module handle and every delegate live on that one
    /// instance, and Init fills them in.
    /// </summary>
    public sealed class FeatureFlagDotNetHelper
    {
        /// <summary>
        /// Loads a DLL by path and returns its module handle, or IntPtr.Zero on failure. The path
        /// is passed as UTF-16, so folders with non-ANSI characters still resolve. SetLastError
        /// lets Marshal.GetLastWin32Error report why a load failed.
        /// </summary>
        [DllImport("kernel32", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr LoadLibrary([MarshalAs(UnmanagedType.LPWStr)] string lpFileName);

        /// <summary>
        /// Export names are sent as ANSI because the Win32 function takes only narrow names.
        /// ExactSpelling stops the runtime from looking for A- or W-suffixed entry points. The call
        /// returns IntPtr.Zero when the module has no export of that name.
        /// </summary>
        [DllImport("kernel32", CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true)]
        public static extern IntPtr GetProcAddress(IntPtr hModule, string procName);

        /// <summary>
        /// Subkey path, relative to the hive, that GetInstallPath opens first under LocalMachine
        /// and then under CurrentUser.
        /// </summary>
        public const string CWARegistryLocation = "Software\\Obrotro\\Install\\ICA Client";
        /// <summary>
        /// Name of the value under that subkey whose data is taken as the install directory and
        /// joined by plain concatenation to the fixed subfolder.
        /// </summary>
        public const string CWALaunchLocation = "InstallFolder";
        public const string Receiver = "Receiver";

        /// <summary>
        /// Starts with a backslash because the explicit-path branch appends it straight to the
        /// caller's folder: a folder of C:\App yields C:\App\FeatureFlagHelper.dll.
        /// </summary>
        public const string FeatureFlagHelperDLL = "\\FeatureFlagHelper.dll";
        /// <summary>
        /// Module handle from LoadLibrary. IntPtr.Zero means no load has succeeded yet, and the
        /// fast-path check in IntializeFeatureFlagLibrary needs it to be non-zero.
        /// </summary>
        private IntPtr _hFeatureFlagHelper;
        /// <summary>
        /// Each _ptr field holds a managed delegate over one export. All stay null until one
        /// initialization resolves every export, and then they are set together in a single block.
        /// A non-null delegate therefore means the whole library was bound, and each query method
        /// tests only its own field before calling.
        /// </summary>
        private isFeatureEnabledHandler _ptrisFeatureEnabledHandler;
        private isAuthmanLiteEnabledHandler _ptrisAuthmanLiteEnabledHandler;
        private isLongLivedTokenEnabledHandler _ptrisLongLivedTokenEnabledHandler;
        private isConnectionLeaseEnabledHandler _ptrisConnectionLeaseEnabledHandler;
        private isSentryCrashReportingEnabledHandler _ptrisSentryCrashReportingEnabledHandler;
        private isIcaFileInMemoryEnabledHandler _ptrisIcaFileInMemoryEnabledHandler;
        private isSendNetworkInfoToCASEnabledHandler _ptrisSendNetworkInfoToCASEnabledHandler;
        private isHTTPRedirectionEnabledHandler _ptrisHTTPRedirectionEnabledHandler;
        private isUserAgentControllerEnabledHandler _ptrisUserAgentControllerEnabledHandler;
        private isTokenStoringEnabledHandler _ptrisTokenStoringEnabledHandler;
        /// <summary>
        /// Wraps the export that copies a string flag value into a buffer the caller supplies;
        /// getFeatureFlagStringValue allocates that buffer.
        /// </summary>
        private getFeatureFlagStringValueHandler _ptrgetFeatureFlagStringValueHandler;
        private getFeatureFlagDwordValueHandler _ptrgetFeatureFlagDwordValueHandler;
        /// <summary>
        /// Shared instance, created on the first call to GetFeatureFlagHelper and returned by every
        /// later call.
        /// </summary>
        private static FeatureFlagDotNetHelper _ClassInstance;
        private isConfigAccountFromSelfServiceEnabledHandler _ptrisConfigAccountFromSelfServiceEnabledHandler;
        /// <summary>
        /// Wraps the only export besides the dword lookup that returns an int rather than a bool;
        /// the value is passed through unchanged.
        /// </summary>
        private GetUpdaterChannelingConfigHandler _ptrGetUpdaterChannelingConfigHandler;
        private isSoftwareRenderingEnabledforSelfServiceHandler _ptrisSoftwareRenderingEnabledforSelfServiceHandler;
        private isAnalyticsBufferingEnabledHandler _ptrisAnalyticsBufferingEnabledHandler;
        private isAccountMigrationEnabledHandler _ptrisAccountMigrationEnabledHandler;
        private isEdgeWebviewEnabledHandler _ptrisEdgeWebviewEnabledHandler;
        private isSilentAutoUpdateEnabledHandler _ptrisSilentAutoUpdateEnabledHandler;
        private isOverLayGreyScreenRemovalEnabledHandler _ptrisOverLayGreyScreenRemovalEnabledHandler;
        private UseWorkspaceBrowserAsSystemBrowserHandler _ptrUseWorkspaceBrowserAsSystemBrowserHandler;
        private isWorkspaceBrowserSSOEnabledHandler _ptrisWorkspaceBrowserSSOEnabledHandler;
        private isJumpListSupportEnabledHandler _ptrisJumpListSupportEnabledHandler;
        private isStartMenuActionsSupportEnabledHandler _ptrisStartMenuActionsSupportEnabledHandler;
        private isReconnectionPromptEnabledHandler _ptrisReconnectionPromptEnabledHandler;
        private isNewLaunchExpEnabledHandler _ptrisNewLaunchExpEnabledHandler;
        private isPerformanceInstrumentationEnabledHandler _ptrisPerformanceInstrumentationEnabledHandler;
        private isAppProtectionAntiDllInjectionEnabledHandler _ptrisAppProtectionAntiDllInjectionEnabledHandler;
        /// <summary>
        /// Wraps the batch export that answers many plugin ids in one native call;
        /// GetPluginsFeatureFlagStatus drives it.
        /// </summary>
        private GetPluginsFeatureFlagStatusHandler _ptrGetPluginsFeatureFlagStatusHandler;
        private isPolicyDocVerificationEnabledHandler _ptrisPolicyDocVerificationEnabledHandler;
        private isAppProtectionScreenShotToastEnabledHandler _ptrisAppProtectionScreenShotToastEnabledHandler;
        private isQuickDesktopLaunchEnabledHandler _ptrisQuickDesktopLaunchEnabledHandler;
        private isWorkspaceBrowserGACSEnabledHandler _ptrisWorkspaceBrowserGACSEnabledHandler;
        private isOpenCWBOutsideCWAEnabledHandler _ptrisOpenCWBOutsideCWAEnabledHandler;
        private isMakeWorkBrowserEnabledHandler _ptrisMakeWorkBrowserEnabledHandler;

        // below are available procs for consumption
        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        private delegate bool isAuthmanLiteEnabledHandler();

        /// <summary>
        /// These wrappers use StdCall to match the exports' calling convention. A bool return
        /// without MarshalAs is read as a four-byte Win32 BOOL, so any nonzero value from the
        /// export becomes true and zero becomes false.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        private delegate bool isLongLivedTokenEnabledHandler();

        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        private delegate bool isConnectionLeaseEnabledHandler();

        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        private delegate bool isSentryCrashReportingEnabledHandler();

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool isIcaFileInMemoryEnabledHandler();

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool isSendNetworkInfoToCASEnabledHandler();

        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        private delegate bool isTokenStoringEnabledHandler();

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool isHTTPRedirectionEnabledHandler();

        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        private delegate bool isUserAgentControllerEnabledHandler();

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool isConfigAccountFromSelfServiceEnabledHandler();

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool isSoftwareRenderingEnabledforSelfServiceHandler();

        /// <summary>
        /// The key goes in as a UTF-16 string. The export writes the value into the second buffer,
        /// whose capacity in characters is the third argument, and its return value reports whether
        /// the key was found.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        private delegate FEATURE_FLAG_STATUS getFeatureFlagStringValueHandler(
        [MarshalAs(UnmanagedType.LPWStr), In] StringBuilder strFlagKey,
        [MarshalAs(UnmanagedType.LPWStr), Out] StringBuilder strFlagVal, int FlagValSize);

        /// <summary>
        /// Returns a flag's numeric value as a 32-bit int and writes found or not-found into the
        /// status passed by reference.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        private delegate int getFeatureFlagDwordValueHandler(
        [MarshalAs(UnmanagedType.LPWStr), In] StringBuilder strFlagKey, ref FEATURE_FLAG_STATUS FeatureFlagStatus);

        /// <summary>
        /// Generic lookup by key: returns whether the flag is on and sets the status to say whether
        /// the key was known at all.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        private delegate bool isFeatureEnabledHandler(
         [MarshalAs(UnmanagedType.LPWStr), In] StringBuilder strFlagKey, ref FEATURE_FLAG_STATUS FeatureFlagStatus);

        /// <summary>
        /// Takes no arguments and returns a plain integer, which GetUpdaterChannelingConfig hands
        /// back as is.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int GetUpdaterChannelingConfigHandler();


        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool isAnalyticsBufferingEnabledHandler();

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool isAccountMigrationEnabledHandler();

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool isEdgeWebviewEnabledHandler();

        /// <summary>
        /// The one single-flag export that takes an argument; MarshalAs Bool sends the flag as a
        /// four-byte BOOL.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool isSilentAutoUpdateEnabledHandler([MarshalAs(UnmanagedType.Bool), In] bool isProcessImpersonationNeeded);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool isOverLayGreyScreenRemovalEnabledHandler();

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool UseWorkspaceBrowserAsSystemBrowserHandler();

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool isWorkspaceBrowserSSOEnabledHandler();

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool isJumpListSupportEnabledHandler();

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool isStartMenuActionsSupportEnabledHandler();

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool isReconnectionPromptEnabledHandler();

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool isNewLaunchExpEnabledHandler();

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool isPerformanceInstrumentationEnabledHandler();

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool isAppProtectionAntiDllInjectionEnabledHandler();

        /// <summary>
        /// The caller passes a count, an array of that many UTF-16 id strings, and a BOOL array of
        /// the same length. The export fills that array in place, index for index with the ids. The
        /// last argument is a four-byte BOOL.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate void GetPluginsFeatureFlagStatusHandler(
        int pluginCount,
        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr), In] string[] pluginIds,
        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.Bool), Out] bool[] pluginStatus,
        [MarshalAs(UnmanagedType.Bool), In] bool isProcessImpersonationNeeded);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool isPolicyDocVerificationEnabledHandler();
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool isAppProtectionScreenShotToastEnabledHandler();

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool isQuickDesktopLaunchEnabledHandler();

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool isWorkspaceBrowserGACSEnabledHandler();

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool isOpenCWBOutsideCWAEnabledHandler();

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate bool isMakeWorkBrowserEnabledHandler();

        /// <summary>
        /// Marshaled as its underlying int, so FLAG_FOUND is 0 and FLAG_NOTFOUND is 1; the native
        /// side must use the same numbering for status values to line up.
        /// </summary>
        public enum FEATURE_FLAG_STATUS { FLAG_FOUND, FLAG_NOTFOUND };

        /// <summary>
        /// Reads the install folder from the local machine key first and the current user key only
        /// when the machine key is absent or has no install folder.
        /// </summary>
        private string GetInstallPath()
        {
            // Any exception from opening or reading either key lands in the catch below, so
            // callers never see a registry error and get only an empty string.
            try
            {
                // Stays empty when neither key exists. Otherwise the stored text is returned
                // exactly as found, with no trimming and no separator added.
                string strInstallPath = "";

                // OpenSubKey returns null rather than throwing when the key is missing, hence the
                // null tests. The using blocks release each key handle even when an exception
                // escapes.
                using (var ICAKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(CWARegistryLocation))
                {
                    // A machine key without an InstallFolder value falls through to the current
                    // user key.
                    if (null != ICAKey && null != ICAKey.GetValue(CWALaunchLocation))
                        strInstallPath = ICAKey.GetValue(CWALaunchLocation).ToString();
                    else
                    {
                        using (var ICAKeyCurrentUser = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(CWARegistryLocation))
                        {
                            // If this key exists but lacks the value, GetValue returns null and
                            // ToString throws; the catch turns that into an empty string as well.
                            if (null != ICAKeyCurrentUser)
                                strInstallPath = ICAKeyCurrentUser.GetValue(CWALaunchLocation).ToString();
                        }
                    }
                }
                return strInstallPath;
            }
            catch (System.Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Private, so instances come only from GetFeatureFlagHelper. The handle starts at zero, so
        /// the first Init always takes the loading path.
        /// </summary>
        private FeatureFlagDotNetHelper()
        {
            _hFeatureFlagHelper = IntPtr.Zero;
        }

        /// <summary>
        /// Returns true once the library is loaded and every export is bound. A call after a
        /// success returns at once. A call after a failure repeats the whole search and load, since
        /// nothing records a failed attempt.
        /// </summary>
        private bool IntializeFeatureFlagLibrary(string path)
        {
            // Fast path: this is true only when the handle and every delegate field are set, which
            // happens after an earlier run reached bIni = true. The path argument is ignored here,
            // so a second Init with another folder keeps the library already bound.
            if (_hFeatureFlagHelper != IntPtr.Zero && _ptrisFeatureEnabledHandler != null &&
                _ptrisAuthmanLiteEnabledHandler != null && _ptrisLongLivedTokenEnabledHandler != null && _ptrisConnectionLeaseEnabledHandler != null && _ptrgetFeatureFlagStringValueHandler != null
                 && _ptrgetFeatureFlagDwordValueHandler != null && _ptrisSentryCrashReportingEnabledHandler != null && _ptrisIcaFileInMemoryEnabledHandler != null && _ptrisSendNetworkInfoToCASEnabledHandler != null &&
                 _ptrisHTTPRedirectionEnabledHandler != null && _ptrisUserAgentControllerEnabledHandler != null && _ptrisTokenStoringEnabledHandler != null
                 && _ptrisConfigAccountFromSelfServiceEnabledHandler != null && _ptrGetUpdaterChannelingConfigHandler != null && _ptrisSoftwareRenderingEnabledforSelfServiceHandler != null
                 && _ptrisEdgeWebviewEnabledHandler != null && _ptrisAnalyticsBufferingEnabledHandler != null && _ptrisAccountMigrationEnabledHandler != null && _ptrisOverLayGreyScreenRemovalEnabledHandler != null
                 && _ptrisSilentAutoUpdateEnabledHandler != null && _ptrUseWorkspaceBrowserAsSystemBrowserHandler != null && _ptrisJumpListSupportEnabledHandler != null && _ptrisStartMenuActionsSupportEnabledHandler != null
                 && _ptrisReconnectionPromptEnabledHandler != null && _ptrisWorkspaceBrowserSSOEnabledHandler != null && _ptrisNewLaunchExpEnabledHandler != null && _ptrisPerformanceInstrumentationEnabledHandler != null
                 && _ptrisAppProtectionAntiDllInjectionEnabledHandler != null && _ptrGetPluginsFeatureFlagStatusHandler != null && _ptrisPolicyDocVerificationEnabledHandler != null && _ptrisAppProtectionScreenShotToastEnabledHandler != null
                 && _ptrisQuickDesktopLaunchEnabledHandler != null && _ptrisWorkspaceBrowserGACSEnabledHandler != null && _ptrisOpenCWBOutsideCWAEnabledHandler!= null
                 && _ptrisMakeWorkBrowserEnabledHandler!= null)
                return true;
            else
            {
                // Stays false unless the binding block below finishes, and is returned as the
                // method's result.
                bool bIni = false;
                // Exceptions from building paths, loading the module or creating delegates are
                // swallowed here, and the result stays false.
                try
                {
                    string strInstallPath, strDllPath;

                    // Only the empty string triggers the registry lookup. A null path is not equal
                    // to it and takes the else branch, where concatenation treats null as empty
                    // and leaves just the file-name constant.
                    if (path == "")
                    {
                        // May return an empty string; the Path.Combine below then resolves against
                        // the application folder. An absolute install path makes Path.Combine drop
                        // the base directory entirely, for example C:\X\ gives C:\X\ plus the
                        // fixed subfolder and file.
                        strInstallPath = GetInstallPath();
                        // The registry value is joined with no separator added, so it must already
                        // end in a backslash for this to name the file. An empty install path
                        // names Receiver beside the application's folder, never the current directory.
                        strDllPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, strInstallPath + @"Receiver\FeatureFlagHelper.dll");
                        // Loads from the full path built above. A miss leaves the handle at zero,
                        // which sends control to the fallbacks.
                        _hFeatureFlagHelper = LoadLibrary(strDllPath);
                    }
                    else
                    {
                        // An explicit folder is searched directly for the file, with no fixed
                        // subfolder appended, unlike the registry branch.
                        _hFeatureFlagHelper = LoadLibrary(path + FeatureFlagHelperDLL);
                    }
                    // If the first attempt fails, two paths are tried next. Both resolve against the
                    // application's folder, not the process's current directory, so they only help
                    // when the application runs from or beside the install folder.
                    if (_hFeatureFlagHelper == IntPtr.Zero)
                    {
                        // First fallback: the fixed subfolder inside the parent of the application
                        // folder, for an application that sits one level below the install root.
                        _hFeatureFlagHelper = LoadLibrary(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\Receiver\FeatureFlagHelper.dll"));
                        if (_hFeatureFlagHelper == IntPtr.Zero)
                        {
                            // Second fallback: the same subfolder directly inside the application
                            // folder. If this also fails, the handle stays zero and nothing is
                            // bound.
                            _hFeatureFlagHelper = LoadLibrary(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Receiver\FeatureFlagHelper.dll"));
                        }
                    }
                    // Exports are resolved only when one of the loads succeeded. Otherwise the
                    // method returns false with every delegate still null.
                    if (_hFeatureFlagHelper != IntPtr.Zero)
                    {
                        // Each lookup uses the exact, case-sensitive export name. A name the
                        // library does not export yields IntPtr.Zero rather than an exception, and
                        // the combined test below catches it.
                        IntPtr ptrisFeatureEnabled = GetProcAddress(_hFeatureFlagHelper, "isFeatureEnabled");
                        IntPtr ptrisAuthmanLiteEnabled = GetProcAddress(_hFeatureFlagHelper, "isAuthmanLiteEnabled");
                        IntPtr ptrisLongLivedTokenEnabled = GetProcAddress(_hFeatureFlagHelper, "isLongLivedTokenEnabled");
                        IntPtr ptrisConnectionLeaseEnabled = GetProcAddress(_hFeatureFlagHelper, "isConnectionLeaseEnabled");
                        IntPtr ptrisSentryCrashReportingEnabled = GetProcAddress(_hFeatureFlagHelper, "isSentryCrashReportingEnabled");
                        IntPtr ptrisIcaFileInMemoryEnabled = GetProcAddress(_hFeatureFlagHelper, "isIcaFileInMemoryEnabled");
                        IntPtr ptrisSendNetworkInfoToCASEnabled = GetProcAddress(_hFeatureFlagHelper, "isSendNetworkInfoToCASEnabled");
                        IntPtr ptrisHTTPRedirectionEnabled = GetProcAddress(_hFeatureFlagHelper, "isHTTPRedirectionEnabled");
                        IntPtr ptrisUserAgentControllerEnabled = GetProcAddress(_hFeatureFlagHelper, "isUserAgentControllerEnabled");
                        IntPtr ptrisTokenStoringEnabled = GetProcAddress(_hFeatureFlagHelper, "isTokenStoringEnabled");
                        IntPtr ptrgetFeatureFlagStringValue = GetProcAddress(_hFeatureFlagHelper, "getFeatureFlagStringValue");
                        IntPtr ptrgetFeatureFlagDwordValue = GetProcAddress(_hFeatureFlagHelper, "getFeatureFlagDwordValue");
                        IntPtr ptrisConfigAccountFromSelfServiceEnabled = GetProcAddress(_hFeatureFlagHelper, "isConfigAccountFromSelfServiceEnabled");
                        IntPtr ptrGetUpdaterChannelingConfig = GetProcAddress(_hFeatureFlagHelper, "GetUpdaterChannelingConfig");
                        IntPtr ptrisSoftwareRenderingEnabledforSelfService = GetProcAddress(_hFeatureFlagHelper, "isSoftwareRenderingEnabledforSelfService");
                        IntPtr ptrisAnalyticsBufferingEnabled = GetProcAddress(_hFeatureFlagHelper, "isAnalyticsBufferingEnabled");
                        IntPtr ptrisAccountMigrationEnabled = GetProcAddress(_hFeatureFlagHelper, "isAccountMigrationEnabled");
                        IntPtr ptrisEdgeWebviewEnabled = GetProcAddress(_hFeatureFlagHelper, "isEdgeWebviewEnabled");
                        IntPtr ptrisSilentAutoUpdateEnabled = GetProcAddress(_hFeatureFlagHelper, "isSilentAutoUpdateEnabled");
                        IntPtr ptrisOverLayGreyScreenRemovalEnabled = GetProcAddress(_hFeatureFlagHelper, "isOverLayGreyScreenRemovalEnabled");
                        IntPtr ptrUseWorkspaceBrowserAsSystemBrowser = GetProcAddress(_hFeatureFlagHelper, "UseWorkspaceBrowserAsSystemBrowser");
                        IntPtr ptrisJumpListSupportEnabled = GetProcAddress(_hFeatureFlagHelper, "isJumpListSupportEnabled");
                        // The local variable is spelled differently from the export, but only the
                        // quoted string matters for the lookup.
                        IntPtr ptrisStartnMenuActionsSupporEnabled = GetProcAddress(_hFeatureFlagHelper, "isStartMenuActionsSupportEnabled");
                        IntPtr ptrisReconnectionPromptEnabled = GetProcAddress(_hFeatureFlagHelper, "isReconnectionPromptEnabled");
                        IntPtr ptrisWorkspaceBrowserSSOEnabled = GetProcAddress(_hFeatureFlagHelper, "isWorkspaceBrowserSSOEnabled");
                        IntPtr ptrisNewLaunchExpEnabled = GetProcAddress(_hFeatureFlagHelper, "isNewLaunchExpEnabled");
                        IntPtr ptrisPerformanceInstrumentationEnabled = GetProcAddress(_hFeatureFlagHelper, "isPerformanceInstrumentationEnabled");
                        IntPtr ptrisAppProtectionAntiDllInjectionEnabled = GetProcAddress(_hFeatureFlagHelper, "isAppProtectionAntiDllInjectionEnabled");
                        // The export name differs from the delegate name: the batch plugin query
                        // is bound to getPluginsFeatureFlagStatusForCsharp.
                        IntPtr ptrGetPluginsFeatureFlagStatus = GetProcAddress(_hFeatureFlagHelper, "getPluginsFeatureFlagStatusForCsharp");
                        IntPtr ptrisPolicyDocVerificationEnabled = GetProcAddress(_hFeatureFlagHelper, "isPolicyDocVerificationEnabled");
                        IntPtr ptrisAppProtectionScreenShotToastEnabled = GetProcAddress(_hFeatureFlagHelper, "isAppProtectionScreenShotToastEnabled");
                        IntPtr ptrisQuickDesktopLaunchEnabled = GetProcAddress(_hFeatureFlagHelper, "isQuickDesktopLaunchEnabled");
                        IntPtr ptrisWorkspaceBrowserGACSEnabled = GetProcAddress(_hFeatureFlagHelper, "isWorkspaceBrowserGACSEnabled");
                        IntPtr ptrisOpenCWBOutsideCWAEnabled = GetProcAddress(_hFeatureFlagHelper, "isOpenCWBOutsideCWAEnabled");
                        IntPtr ptrisMakeWorkBrowserEnabled = GetProcAddress(_hFeatureFlagHelper, "isMakeWorkBrowserEnabled");

                        // All-or-nothing: if even one export is missing, no delegate is stored and
                        // the method returns false. Every query method then falls back to its
                        // default instead of mixing library answers with defaults. A new export
                        // must be added to this test, to the fast-path test above and to the
                        // assignments below.
                        if (ptrisFeatureEnabled != IntPtr.Zero && ptrgetFeatureFlagDwordValue != IntPtr.Zero && ptrgetFeatureFlagStringValue != IntPtr.Zero && ptrisAuthmanLiteEnabled != IntPtr.Zero && ptrisLongLivedTokenEnabled != IntPtr.Zero && ptrisConnectionLeaseEnabled != IntPtr.Zero &&
                            ptrisSentryCrashReportingEnabled != IntPtr.Zero && ptrisIcaFileInMemoryEnabled != IntPtr.Zero && ptrisSendNetworkInfoToCASEnabled != IntPtr.Zero && ptrisHTTPRedirectionEnabled != IntPtr.Zero && ptrisUserAgentControllerEnabled != IntPtr.Zero && ptrisConfigAccountFromSelfServiceEnabled != IntPtr.Zero
                            && ptrisTokenStoringEnabled != IntPtr.Zero && ptrGetUpdaterChannelingConfig != IntPtr.Zero && ptrisSoftwareRenderingEnabledforSelfService != IntPtr.Zero && ptrisEdgeWebviewEnabled != IntPtr.Zero && ptrisAnalyticsBufferingEnabled != IntPtr.Zero
                            && ptrisAccountMigrationEnabled != IntPtr.Zero && ptrisSilentAutoUpdateEnabled != IntPtr.Zero && ptrisOverLayGreyScreenRemovalEnabled != IntPtr.Zero && ptrUseWorkspaceBrowserAsSystemBrowser != IntPtr.Zero && ptrisWorkspaceBrowserSSOEnabled != IntPtr.Zero
                            && ptrisJumpListSupportEnabled != IntPtr.Zero && ptrisStartnMenuActionsSupporEnabled != IntPtr.Zero && ptrisReconnectionPromptEnabled != IntPtr.Zero && ptrisNewLaunchExpEnabled != IntPtr.Zero && ptrisPerformanceInstrumentationEnabled != IntPtr.Zero
                            && ptrisAppProtectionAntiDllInjectionEnabled != IntPtr.Zero && ptrGetPluginsFeatureFlagStatus != IntPtr.Zero && ptrisPolicyDocVerificationEnabled != IntPtr.Zero && ptrisAppProtectionScreenShotToastEnabled != IntPtr.Zero && ptrisQuickDesktopLaunchEnabled != IntPtr.Zero
                            && ptrisWorkspaceBrowserGACSEnabled != IntPtr.Zero && ptrisOpenCWBOutsideCWAEnabled != IntPtr.Zero && ptrisMakeWorkBrowserEnabled != IntPtr.Zero)
                        {
                            // GetDelegateForFunctionPointer wraps the raw address in the declared
                            // delegate type. That type's parameters, return type and StdCall
                            // convention must match the native export, because the marshaler
                            // trusts the signature and cannot check it against the export.
                            _ptrisFeatureEnabledHandler = (isFeatureEnabledHandler)Marshal.GetDelegateForFunctionPointer(
                                ptrisFeatureEnabled, typeof(isFeatureEnabledHandler));

                            _ptrisAuthmanLiteEnabledHandler = (isAuthmanLiteEnabledHandler)Marshal.GetDelegateForFunctionPointer(ptrisAuthmanLiteEnabled, typeof(isAuthmanLiteEnabledHandler));
                            _ptrisLongLivedTokenEnabledHandler = (isLongLivedTokenEnabledHandler)Marshal.GetDelegateForFunctionPointer(ptrisLongLivedTokenEnabled, typeof(isLongLivedTokenEnabledHandler));
                            _ptrisConnectionLeaseEnabledHandler = (isConnectionLeaseEnabledHandler)Marshal.GetDelegateForFunctionPointer(ptrisConnectionLeaseEnabled, typeof(isConnectionLeaseEnabledHandler));
                            _ptrisSentryCrashReportingEnabledHandler = (isSentryCrashReportingEnabledHandler)Marshal.GetDelegateForFunctionPointer(ptrisSentryCrashReportingEnabled, typeof(isSentryCrashReportingEnabledHandler));
                            _ptrisIcaFileInMemoryEnabledHandler = (isIcaFileInMemoryEnabledHandler)Marshal.GetDelegateForFunctionPointer(ptrisIcaFileInMemoryEnabled, typeof(isIcaFileInMemoryEnabledHandler));
                            _ptrisSendNetworkInfoToCASEnabledHandler = (isSendNetworkInfoToCASEnabledHandler)Marshal.GetDelegateForFunctionPointer(ptrisSendNetworkInfoToCASEnabled, typeof(isSendNetworkInfoToCASEnabledHandler));
                            _ptrisHTTPRedirectionEnabledHandler = (isHTTPRedirectionEnabledHandler)Marshal.GetDelegateForFunctionPointer(ptrisHTTPRedirectionEnabled, typeof(isHTTPRedirectionEnabledHandler));
                            _ptrisUserAgentControllerEnabledHandler = (isUserAgentControllerEnabledHandler)Marshal.GetDelegateForFunctionPointer(ptrisUserAgentControllerEnabled, typeof(isUserAgentControllerEnabledHandler));
                            _ptrisTokenStoringEnabledHandler = (isTokenStoringEnabledHandler)Marshal.GetDelegateForFunctionPointer(ptrisTokenStoringEnabled, typeof(isTokenStoringEnabledHandler));
                            _ptrgetFeatureFlagStringValueHandler = (getFeatureFlagStringValueHandler)Marshal.GetDelegateForFunctionPointer(ptrgetFeatureFlagStringValue, typeof(getFeatureFlagStringValueHandler));
                            _ptrgetFeatureFlagDwordValueHandler = (getFeatureFlagDwordValueHandler)Marshal.GetDelegateForFunctionPointer(ptrgetFeatureFlagDwordValue, typeof(getFeatureFlagDwordValueHandler));
                            _ptrisConfigAccountFromSelfServiceEnabledHandler = (isConfigAccountFromSelfServiceEnabledHandler)Marshal.GetDelegateForFunctionPointer(ptrisConfigAccountFromSelfServiceEnabled, typeof(isConfigAccountFromSelfServiceEnabledHandler));
                            _ptrGetUpdaterChannelingConfigHandler = (GetUpdaterChannelingConfigHandler)Marshal.GetDelegateForFunctionPointer(ptrGetUpdaterChannelingConfig, typeof(GetUpdaterChannelingConfigHandler));
                            _ptrisSoftwareRenderingEnabledforSelfServiceHandler = (isSoftwareRenderingEnabledforSelfServiceHandler)Marshal.GetDelegateForFunctionPointer(ptrisSoftwareRenderingEnabledforSelfService, typeof(isSoftwareRenderingEnabledforSelfServiceHandler));
                            _ptrisAnalyticsBufferingEnabledHandler = (isAnalyticsBufferingEnabledHandler)Marshal.GetDelegateForFunctionPointer(ptrisAnalyticsBufferingEnabled, typeof(isAnalyticsBufferingEnabledHandler));
                            _ptrisAccountMigrationEnabledHandler = (isAccountMigrationEnabledHandler)Marshal.GetDelegateForFunctionPointer(ptrisAccountMigrationEnabled, typeof(isAccountMigrationEnabledHandler));
                            _ptrisEdgeWebviewEnabledHandler = (isEdgeWebviewEnabledHandler)Marshal.GetDelegateForFunctionPointer(ptrisEdgeWebviewEnabled, typeof(isEdgeWebviewEnabledHandler));
                            _ptrisSilentAutoUpdateEnabledHandler = (isSilentAutoUpdateEnabledHandler)Marshal.GetDelegateForFunctionPointer(ptrisSilentAutoUpdateEnabled, typeof(isSilentAutoUpdateEnabledHandler));
                            _ptrisOverLayGreyScreenRemovalEnabledHandler = (isOverLayGreyScreenRemovalEnabledHandler)Marshal.GetDelegateForFunctionPointer(ptrisOverLayGreyScreenRemovalEnabled, typeof(isOverLayGreyScreenRemovalEnabledHandler));
                            _ptrUseWorkspaceBrowserAsSystemBrowserHandler = (UseWorkspaceBrowserAsSystemBrowserHandler)Marshal.GetDelegateForFunctionPointer(ptrUseWorkspaceBrowserAsSystemBrowser, typeof(UseWorkspaceBrowserAsSystemBrowserHandler));
                            _ptrisWorkspaceBrowserSSOEnabledHandler = (isWorkspaceBrowserSSOEnabledHandler)Marshal.GetDelegateForFunctionPointer(ptrisWorkspaceBrowserSSOEnabled, typeof(isWorkspaceBrowserSSOEnabledHandler));
                            _ptrisJumpListSupportEnabledHandler = (isJumpListSupportEnabledHandler)Marshal.GetDelegateForFunctionPointer(ptrisJumpListSupportEnabled, typeof(isJumpListSupportEnabledHandler));
                            _ptrisStartMenuActionsSupportEnabledHandler = (isStartMenuActionsSupportEnabledHandler)Marshal.GetDelegateForFunctionPointer(ptrisStartnMenuActionsSupporEnabled, typeof(isStartMenuActionsSupportEnabledHandler));
                            _ptrisReconnectionPromptEnabledHandler = (isReconnectionPromptEnabledHandler)Marshal.GetDelegateForFunctionPointer(ptrisReconnectionPromptEnabled, typeof(isReconnectionPromptEnabledHandler));
                            _ptrisNewLaunchExpEnabledHandler = (isNewLaunchExpEnabledHandler)Marshal.GetDelegateForFunctionPointer(ptrisNewLaunchExpEnabled, typeof(isNewLaunchExpEnabledHandler));
                            _ptrisPerformanceInstrumentationEnabledHandler = (isPerformanceInstrumentationEnabledHandler)Marshal.GetDelegateForFunctionPointer(ptrisPerformanceInstrumentationEnabled, typeof(isPerformanceInstrumentationEnabledHandler));
                            _ptrisAppProtectionAntiDllInjectionEnabledHandler = (isAppProtectionAntiDllInjectionEnabledHandler)Marshal.GetDelegateForFunctionPointer(ptrisAppProtectionAntiDllInjectionEnabled, typeof(isAppProtectionAntiDllInjectionEnabledHandler));
                            _ptrGetPluginsFeatureFlagStatusHandler = (GetPluginsFeatureFlagStatusHandler)Marshal.GetDelegateForFunctionPointer(ptrGetPluginsFeatureFlagStatus, typeof(GetPluginsFeatureFlagStatusHandler));
                            _ptrisPolicyDocVerificationEnabledHandler = (isPolicyDocVerificationEnabledHandler)Marshal.GetDelegateForFunctionPointer(ptrisPolicyDocVerificationEnabled, typeof(isPolicyDocVerificationEnabledHandler));
                            _ptrisAppProtectionScreenShotToastEnabledHandler = (isAppProtectionScreenShotToastEnabledHandler)Marshal.GetDelegateForFunctionPointer(ptrisAppProtectionScreenShotToastEnabled, typeof(isAppProtectionScreenShotToastEnabledHandler));
                            _ptrisQuickDesktopLaunchEnabledHandler = (isQuickDesktopLaunchEnabledHandler)Marshal.GetDelegateForFunctionPointer(ptrisQuickDesktopLaunchEnabled, typeof(isQuickDesktopLaunchEnabledHandler));
                            _ptrisWorkspaceBrowserGACSEnabledHandler = (isWorkspaceBrowserGACSEnabledHandler)Marshal.GetDelegateForFunctionPointer(ptrisWorkspaceBrowserGACSEnabled, typeof(isWorkspaceBrowserGACSEnabledHandler));
                            _ptrisOpenCWBOutsideCWAEnabledHandler = (isOpenCWBOutsideCWAEnabledHandler)Marshal.GetDelegateForFunctionPointer(ptrisOpenCWBOutsideCWAEnabled, typeof(isOpenCWBOutsideCWAEnabledHandler));
                            _ptrisMakeWorkBrowserEnabledHandler = (isMakeWorkBrowserEnabledHandler)Marshal.GetDelegateForFunctionPointer(ptrisMakeWorkBrowserEnabled, typeof(isMakeWorkBrowserEnabledHandler));

                            // Set only after every assignment above has succeeded, so a true
                            // result guarantees that all delegates are non-null.
                            bIni = true;
                        }
                    }
                }
                catch
                {
                }

                // False covers three cases: no library found, an export missing, or an exception.
                // In the second case the handle is already non-zero even though no delegate was
                // bound.
                return bIni;
            }
        }

        /// <summary>
        /// Returns the shared instance, creating it on first use. Creating it does not load the
        /// library, so callers must still call Init before any query.
        /// </summary>
        public static FeatureFlagDotNetHelper GetFeatureFlagHelper()
        {
            if (_ClassInstance == null)
            {
                _ClassInstance = new FeatureFlagDotNetHelper();
            }
            return _ClassInstance;
        }

        // this must be the first api to be called. Pass the product install path as the argument if you know it, 
        //otherwise leave it blank. The initialization will work fine in either case.
        //passing blank will work only when ICA client is installed
        public bool Init(string path = "")
        {
            // Returns false when the library could not be found or lacks any expected export;
            // after that, every query method returns its built-in default.
            return IntializeFeatureFlagLibrary(path);
        }

        /// <summary>
        /// Looks up a flag by key and returns false when the library is not bound or the call
        /// throws. In that case FeatureFlagStatus keeps whatever value the caller passed in, so
        /// callers should preset it, for example to FLAG_NOTFOUND, before trusting it.
        /// </summary>
        public bool isFeatureEnabled(string strFeatureKey, ref FEATURE_FLAG_STATUS FeatureFlagStatus)
        {
            bool bEnableFeature = false;
            try
            {
                if (_ptrisFeatureEnabledHandler != null)
                {
                    // The key is wrapped in a StringBuilder to match the delegate's In LPWStr
                    // parameter; a null key becomes an empty builder rather than a null pointer.
                    bEnableFeature = _ptrisFeatureEnabledHandler(new StringBuilder(strFeatureKey), ref FeatureFlagStatus);
                }
            }
            catch
            {
            }

            return bEnableFeature;
        }

        /// <summary>
        /// Returns the export's answer, or true when the library is not bound or the call throws.
        /// </summary>
        public bool isAuthmanLiteEnabled()
        {
            bool bEnableFeature = true;
            try
            {
                if (_ptrisAuthmanLiteEnabledHandler != null)
                {
                    bEnableFeature = _ptrisAuthmanLiteEnabledHandler();
                }
            }
            catch
            {
            }

            return bEnableFeature;
        }

        /// <summary>
        /// Defaults to true: an unbound library or a failed call both leave the initial value in
        /// place.
        /// </summary>
        public bool isLongLivedTokenEnabled()
        {
            bool bEnableFeature = true;
            try
            {
                if (_ptrisLongLivedTokenEnabledHandler != null)
                {
                    bEnableFeature = _ptrisLongLivedTokenEnabledHandler();
                }
            }
            catch
            {
            }

            return bEnableFeature;
        }

        /// <summary>
        /// Returns true unless the bound export answers false; an exception is swallowed and keeps
        /// the true default.
        /// </summary>
        public bool isConnectionLeaseEnabled()
        {
            bool bEnableFeature = true;
            try
            {
                if (_ptrisConnectionLeaseEnabledHandler != null)
                {
                    bEnableFeature = _ptrisConnectionLeaseEnabledHandler();
                }
            }
            catch
            {
            }

            return bEnableFeature;
        }

        /// <summary>
        /// Returns true when the library is not bound or the call throws; only a successful call
        /// can make it false.
        /// </summary>
        public bool isSentryCrashReportingEnabled()
        {
            bool bEnableFeature = true;
            try
            {
                if (_ptrisSentryCrashReportingEnabledHandler != null)
                {
                    bEnableFeature = _ptrisSentryCrashReportingEnabledHandler();
                }
            }
            catch
            {
            }

            return bEnableFeature;
        }

        /// <summary>
        /// Returns false when unbound or on exception; both exits return the same local, so the
        /// outcome matches the empty-catch methods.
        /// </summary>
        public bool isIcaFileInMemoryEnabled()
        {
            bool bEnableFeature = false;
            try
            {
                if (_ptrisIcaFileInMemoryEnabledHandler != null)
                {
                    bEnableFeature = _ptrisIcaFileInMemoryEnabledHandler();
                }
                return bEnableFeature;
            }
            catch (System.Exception)
            {
                return bEnableFeature;
            }
        }

        /// <summary>
        /// Returns false unless the bound export answers true; any exception leaves the false
        /// default.
        /// </summary>
        public bool isSendNetworkInfoToCASEnabled()
        {
            bool bEnableFeature = false;
            try
            {
                if (_ptrisSendNetworkInfoToCASEnabledHandler != null)
                {
                    bEnableFeature = _ptrisSendNetworkInfoToCASEnabledHandler();
                }
                return bEnableFeature;
            }
            catch (System.Exception)
            {
                return bEnableFeature;
            }
        }

        /// <summary>
        /// Defaults to true when the library is not bound or the call throws.
        /// </summary>
        public bool isTokenStoringEnabled()
        {
            bool bEnableFeature = true;
            try
            {
                if (_ptrisTokenStoringEnabledHandler != null)
                {
                    bEnableFeature = _ptrisTokenStoringEnabledHandler();
                }
                return bEnableFeature;
            }
            catch (System.Exception)
            {
                return bEnableFeature;
            }
        }

        /// <summary>
        /// Returns true when the library is not bound or the call throws, otherwise the export's
        /// answer.
        /// </summary>
        public bool isHTTPRedirectionEnabled()
        {
            bool bEnableFeature = true;
            try
            {
                if (_ptrisHTTPRedirectionEnabledHandler != null)
                {
                    bEnableFeature = _ptrisHTTPRedirectionEnabledHandler();
                }
            }
            catch
            {
            }

            return bEnableFeature;
        }

        /// <summary>
        /// Defaults to true on an unbound library or exception; both exits return the same local.
        /// </summary>
        public bool isUserAgentControllerEnabled()
        {
            bool bEnableFeature = true;
            try
            {
                if (_ptrisUserAgentControllerEnabledHandler != null)
                {
                    bEnableFeature = _ptrisUserAgentControllerEnabledHandler();
                }
                return bEnableFeature;
            }
            catch (System.Exception)
            {
                return bEnableFeature;
            }
        }

        /// <summary>
        /// Returns true unless the bound export answers false.
        /// </summary>
        public bool isConfigAccountFromSelfServiceEnabled()
        {
            bool bEnableFeature = true;
            try
            {
                if (_ptrisConfigAccountFromSelfServiceEnabledHandler != null)
                {
                    bEnableFeature = _ptrisConfigAccountFromSelfServiceEnabledHandler();
                }
            }
            catch (System.Exception)
            {
            }

            return bEnableFeature;
        }

        /// <summary>
        /// Returns false when the library is not bound or the call throws.
        /// </summary>
        public bool isSoftwareRenderingEnabledforSelfService()
        {
            bool bEnableFeature = false;
            try
            {
                if (_ptrisSoftwareRenderingEnabledforSelfServiceHandler != null)
                {
                    bEnableFeature = _ptrisSoftwareRenderingEnabledforSelfServiceHandler();
                }
            }
            catch (System.Exception)
            {
            }

            return bEnableFeature;
        }

        /// <summary>
        /// Defaults to true when the library is not bound or the call fails.
        /// </summary>
        public bool isAnalyticsBufferingEnabled()
        {
            bool bEnableFeature = true;
            try
            {
                if (_ptrisAnalyticsBufferingEnabledHandler != null)
                {
                    bEnableFeature = _ptrisAnalyticsBufferingEnabledHandler();
                }
            }
            catch (System.Exception)
            {
            }

            return bEnableFeature;
        }

        /// <summary>
        /// Returns the flag's string value, or an empty string when the library is not bound or the
        /// call throws. The status argument is overwritten only when the export actually runs;
        /// otherwise the caller's value is left as it was.
        /// </summary>
        public string getFeatureFlagStringValue(string strFeatureKey, ref FEATURE_FLAG_STATUS FeatureFlagStatus)
        {
            // Buffer capacity is 256 characters, and the same number is passed as the size
            // argument, so both must change together if the limit changes.
            StringBuilder strFlagKeyVal = new StringBuilder(256);
            try
            {
                if (_ptrgetFeatureFlagStringValueHandler != null)
                {
                    // The export's return value becomes the status, for example FLAG_NOTFOUND for
                    // an unknown key, while the value text lands in strFlagKeyVal.
                    FeatureFlagStatus = _ptrgetFeatureFlagStringValueHandler(new StringBuilder(strFeatureKey), strFlagKeyVal, 256);
                }
            }
            catch
            {
            }
            // An untouched buffer converts to the empty string, which is what callers see on any
            // failure path.
            return strFlagKeyVal.ToString();
        }

        /// <summary>
        /// Returns the flag's numeric value, or 0 when unbound or on exception. Callers need the
        /// status to tell a stored 0 from a failed lookup, and the status is written only when the
        /// export runs.
        /// </summary>
        public int getFeatureFlagDwordValue(string strFeatureKey, ref FEATURE_FLAG_STATUS FeatureFlagStatus)
        {
            int dwordFlagVal = 0;
            try
            {
                if (_ptrgetFeatureFlagDwordValueHandler != null)
                {
                    dwordFlagVal = _ptrgetFeatureFlagDwordValueHandler(new StringBuilder(strFeatureKey),ref FeatureFlagStatus);
                }
            }
            catch
            {
            }
            return dwordFlagVal;
        }

        /// <summary>
        /// Returns the export's integer unchanged, or 0 when the library is not bound or the call
        /// throws.
        /// </summary>
        public int GetUpdaterChannelingConfig()
        {
            int channel = 0;
            try
            {
                if (_ptrGetUpdaterChannelingConfigHandler != null)
                {
                    channel = _ptrGetUpdaterChannelingConfigHandler();
                }
            }
            catch (System.Exception)
            {
            }
            return channel;
        }

        /// <summary>
        /// Returns false when the library is not bound or the call throws.
        /// </summary>
        public bool isAccountMigrationEnabled()
        {
            bool bEnableFeature = false;
            try
            {
                if (_ptrisAccountMigrationEnabledHandler != null)
                {
                    bEnableFeature = _ptrisAccountMigrationEnabledHandler();
                }
            }
            catch (System.Exception)
            {
            }

            return bEnableFeature;
        }

        /// <summary>
        /// Defaults to true when the library is not bound or the call throws.
        /// </summary>
        public bool isOverLayGreyScreenRemovalEnabled()
        {
            bool bEnableFeature = true;
            try
            {
                if (_ptrisOverLayGreyScreenRemovalEnabledHandler != null)
                {
                    bEnableFeature = _ptrisOverLayGreyScreenRemovalEnabledHandler();
                }
            }
            catch
            {
            }

            return bEnableFeature;
        }

        /// <summary>
        /// Returns false unless the bound export answers true.
        /// </summary>
        public bool isJumpListSupportEnabled()
        {
            bool bEnableFeature = false;
            try
            {
                if (_ptrisJumpListSupportEnabledHandler != null)
                {
                    bEnableFeature = _ptrisJumpListSupportEnabledHandler();
                }
            }
            catch
            {
            }

            return bEnableFeature;
        }

        /// <summary>
        /// Defaults to false on an unbound library or exception.
        /// </summary>
        public bool isStartMenuActionsSupportEnabled()
        {
            bool bEnableFeature = false;
            try
            {
                if (_ptrisStartMenuActionsSupportEnabledHandler != null)
                {
                    bEnableFeature = _ptrisStartMenuActionsSupportEnabledHandler();
                }
            }
            catch
            {
            }

            return bEnableFeature;
        }

        /// <summary>
        /// Returns false when the library is not bound or the call throws.
        /// </summary>
        public bool isReconnectionPromptEnabled()
        {
            bool bEnableFeature = false;
            try
            {
                if (_ptrisReconnectionPromptEnabledHandler != null)
                {
                    bEnableFeature = _ptrisReconnectionPromptEnabledHandler();
                }
            }
            catch
            {
            }

            return bEnableFeature;
        }

        /// <summary>
        /// Returns false unless the bound export answers true.
        /// </summary>
        public bool isNewLaunchExpEnabled()
        {
            bool bEnableFeature = false;
            try
            {
                if (_ptrisNewLaunchExpEnabledHandler != null)
                {
                    bEnableFeature = _ptrisNewLaunchExpEnabledHandler();
                }
            }
            catch
            {
            }

            return bEnableFeature;
        }

        /// <summary>
        /// Defaults to true when the library is not bound or the call throws.
        /// </summary>
        public bool isEdgeWebviewEnabled()
        {
            bool bEnableFeature = true;
            try
            {
                if (_ptrisEdgeWebviewEnabledHandler != null)
                {
                    bEnableFeature = _ptrisEdgeWebviewEnabledHandler();
                }
            }
            catch (System.Exception)
            {
            }

            return bEnableFeature;
        }

        /// <summary>
        /// Passes the impersonation flag through to the export, defaulting it to false. Returns
        /// false when the library is not bound or the call throws.
        /// </summary>
        public bool isSilentAutoUpdateEnabled(bool isProcessImpersonationNeeded = false)
        {
            bool enable = false;
            try
            {
                if (_ptrisSilentAutoUpdateEnabledHandler != null)
                {
                    enable = _ptrisSilentAutoUpdateEnabledHandler(isProcessImpersonationNeeded);
                }
            }
            catch (System.Exception)
            {
            }
            return enable;
        }

        /// <summary>
        /// Returns false when the library is not bound or the call throws.
        /// </summary>
        public bool UseWorkspaceBrowserAsSystemBrowser()
        {
            bool bEnableFeature = false;
            try
            {
                if (_ptrUseWorkspaceBrowserAsSystemBrowserHandler != null)
                {
                    bEnableFeature = _ptrUseWorkspaceBrowserAsSystemBrowserHandler();
                }
            }
            catch (System.Exception)
            {
            }
            return bEnableFeature;
        }

        /// <summary>
        /// Defaults to false on an unbound library or exception.
        /// </summary>
        public bool isWorkspaceBrowserSSOEnabled()
        {
            bool bEnableFeature = false;
            try
            {
                if (_ptrisWorkspaceBrowserSSOEnabledHandler != null)
                {
                    bEnableFeature = _ptrisWorkspaceBrowserSSOEnabledHandler();
                }
            }
            catch (System.Exception)
            {
            }
            return bEnableFeature;
        }
        
        /// <summary>
        /// Returns false unless the bound export answers true.
        /// </summary>
        public bool isPerformanceInstrumentationEnabled()
        {
            bool bEnableFeature = false;
            try
            {
                if (_ptrisPerformanceInstrumentationEnabledHandler != null)
                {
                    bEnableFeature = _ptrisPerformanceInstrumentationEnabledHandler();
                }
            }
            catch
            {
            }

            return bEnableFeature;
        }


        /// <summary>
        /// Returns false when the library is not bound or the call throws.
        /// </summary>
        public bool isAppProtectionAntiDllInjectionEnabled()
        {
            bool bEnableFeature = false;
            try
            {
                if (_ptrisAppProtectionAntiDllInjectionEnabledHandler != null)
                {
                    bEnableFeature = _ptrisAppProtectionAntiDllInjectionEnabledHandler();
                }
            }
            catch
            {
            }
            return bEnableFeature;
        }

        /// <summary>
        /// Defaults to true, so an unbound library or a failed call reports the feature as on.
        /// </summary>
        public bool isPolicyDocVerificationEnabled()
        {
            bool bEnableFeature = true;
            try
            {
                if (_ptrisPolicyDocVerificationEnabledHandler != null)
                {
                    bEnableFeature = _ptrisPolicyDocVerificationEnabledHandler();
                }
            }
            catch
            {
            }
            return bEnableFeature;
        }

        /// <summary>
        /// Returns false when the library is not bound or the call throws.
        /// </summary>
        public bool isAppProtectionScreenShotToastEnabled()
        {
            bool bEnableFeature = false;
            try
            {
                if (_ptrisAppProtectionScreenShotToastEnabledHandler != null)
                {
                    bEnableFeature = _ptrisAppProtectionScreenShotToastEnabledHandler();
                }
            }
            catch
            {
            }
            return bEnableFeature;
        }
        /// <summary>
        /// Defaults to false on an unbound library or exception.
        /// </summary>
        public bool isQuickDesktopLaunchEnabled()
        {
            bool bEnableFeature = false;
            try
            {
                if (_ptrisQuickDesktopLaunchEnabledHandler != null)
                {
                    bEnableFeature = _ptrisQuickDesktopLaunchEnabledHandler();
                }
            }
            catch
            {
            }
            return bEnableFeature;
        }

        /// <summary>
        /// Returns false unless the bound export answers true.
        /// </summary>
        public bool isWorkspaceBrowserGACSEnabled()
        {
            bool bEnableFeature = false;
            try
            {
                if (_ptrisWorkspaceBrowserGACSEnabledHandler != null)
                {
                    bEnableFeature = _ptrisWorkspaceBrowserGACSEnabledHandler();
                }
            }
            catch
            {
            }
            return bEnableFeature;
        }

        /// <summary>
        /// Defaults to true when the library is not bound or the call throws.
        /// </summary>
        public bool isOpenCWBOutsideCWAEnabled()
        {
            bool bEnableFeature = true;
            try
            {
                if (_ptrisOpenCWBOutsideCWAEnabledHandler != null)
                {
                    bEnableFeature = _ptrisOpenCWBOutsideCWAEnabledHandler();
                }
            }
            catch
            {
            }
            return bEnableFeature;
        }

        /// <summary>
        /// Returns false when the library is not bound or the call throws.
        /// </summary>
        public bool isMakeWorkBrowserEnabled()
        {
            bool bEnableFeature = false;
            try
            {
                if (_ptrisMakeWorkBrowserEnabledHandler != null)
                {
                    bEnableFeature = _ptrisMakeWorkBrowserEnabledHandler();
                }
            }
            catch
            {
            }
            return bEnableFeature;
        }

        /// <summary>
        /// Fills dictOfPlugins with one entry per id from a single native call. For example, ids
        /// [a, b] with the export writing [true, false] give a=true and b=false, added to or
        /// overwriting existing entries. The impersonation flag defaults to true here, unlike
        /// isSilentAutoUpdateEnabled.
        /// </summary>
        public void GetPluginsFeatureFlagStatus(List<string> pluginIds, ref Dictionary<string, bool> dictOfPlugins, bool isProcessImpersonationNeeded = true)
        {
            try
            {
                if (_ptrGetPluginsFeatureFlagStatusHandler != null)
                {
                    // The status array is sized to the id count, so the export can write exactly
                    // one BOOL per id in place.
                    int pluginCount = pluginIds.Count;
                    bool[] pluginStatus = new bool[pluginCount];

                    // ToArray gives the marshaler a fixed array of ids. pluginStatus comes back
                    // filled because its parameter is marked Out.
                    _ptrGetPluginsFeatureFlagStatusHandler(pluginCount, pluginIds.ToArray(), pluginStatus, isProcessImpersonationNeeded);

                    // Copies results by index. A repeated id ends up as a single dictionary entry
                    // holding the status from its last occurrence.
                    for (int idx = 0; idx < pluginCount; ++idx)
                    {
                        dictOfPlugins[pluginIds[idx]] = pluginStatus[idx];
                    }
                }
            }
            catch
            {
            }

            // The fallback runs only when the dictionary ends up empty: the library is unbound,
            // the call threw before any entry was written, or an empty id list met an empty
            // dictionary. This check sits outside the try, so exceptions here reach the caller.
            if (!dictOfPlugins.Any())
            {
                // Replaces the caller's dictionary reference with a new dictionary that marks
                // every id disabled. ToDictionary throws on a repeated id, so ids must be distinct
                // for this path.
                dictOfPlugins = pluginIds.ToDictionary(pluginId => pluginId, pluginId => false);
            }
        }
    }
}
