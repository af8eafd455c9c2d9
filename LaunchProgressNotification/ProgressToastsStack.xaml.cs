/*
 * Topmost window that hosts the stacked notifications, with the IProgressNotifier as its binding
 * source. It keeps itself anchored to the bottom-right corner of the work area and recomputes that
 * corner when its size, the DPI or the work area changes. Work-area edges are scaled by starting
 * DPI over current DPI before use. The overall launch progress is mirrored on the taskbar button
 * through TaskbarItemInfo. Closing the window raises OnClosingEvent for the owner.
 */
using CdfTrace;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Shell;
using System.Windows.Threading;

namespace LaunchProgressNotification
{
    public partial class ProgressToastsStack : Window, IProgressToastsWindow
    {
        /// <summary>
        /// Right and bottom work-area edges, scaled to the starting DPI; SetWindowPosition anchors
        /// to these.
        /// </summary>
        double workArea_right;
        double workArea_bottom;
        private readonly int WM_DPICHANGED = 0x2e0;
        private double starting_DPI;
        private double current_DPI;
        /// <summary>
        /// One shared instance that UpdateProgressBar changes in place after Loaded attaches it to
        /// the window.
        /// </summary>
        private TaskbarItemInfo taskbarItemInfo = new TaskbarItemInfo { ProgressState = TaskbarItemProgressState.Normal };

        Dispatcher IProgressToastsWindow.WindowDispatcher => Dispatcher;

        public event EventHandler OnClosingEvent;

        public ProgressToastsStack(IProgressNotifier progressNotifier)
        {
            DataContext = progressNotifier;
            InitializeComponent();
            Topmost = true;

           
            // The native handle exists only once the window is loaded, so the message hook and
            // taskbar info are attached here. Any failure is traced and swallowed, so the window
            // still shows without them.
            Loaded += (s, e) =>
            {
                try
                {
                    HwndSource source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
                    source.AddHook(new HwndSourceHook(WndProc));
                    
                    ProgressToastsStack progressToastWindow = Window.GetWindow(this) as ProgressToastsStack;
                    if (progressToastWindow != null)
                    {
                        progressToastWindow.TaskbarItemInfo = taskbarItemInfo;
                    }
                }
                catch (Exception ex)
                {
                    Tracer.WriteLine(Category.Error, $"Exception Occured in TaskBarinfo : {ex.Message}");
                }
                
            };

            this.DpiChanged += OnDpiChanged;

            
            // Re-anchors the window when the work area changes, for example when the taskbar moves
            // or the resolution changes, until the window is closed.
            PropertyChangedEventHandler workAreaChanged = (sender, args) =>
            {
                if (args.PropertyName == "WorkArea")
                {
                    OnScreenSizeChanged();
                }
            };
            SystemParameters.StaticPropertyChanged += workAreaChanged;
            Closed += (s, e) => SystemParameters.StaticPropertyChanged -= workAreaChanged;

            // A Graphics for the zero handle covers the whole screen, so this reads the system DPI
            // once, truncated to a whole number.
            using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
            {
                starting_DPI = (int)graphics.DpiX;
            }
            current_DPI = starting_DPI;
            
            workArea_right = SystemParameters.WorkArea.Right;
            workArea_bottom = SystemParameters.WorkArea.Bottom;  
        }

        /// <summary>
        /// Always returns zero and leaves handled false, so WPF still processes every message,
        /// including DPI changes.
        /// </summary>
        IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_DPICHANGED)
            {
                // New current DPI. 96 is normal, 120 is 25% higher etc.
                current_DPI = wParam.ToInt32() & 0xFFFF;

                // New work area with 100% DPI scale.
                workArea_right = (SystemParameters.WorkArea.Right * starting_DPI) / current_DPI;
                workArea_bottom = (SystemParameters.WorkArea.Bottom * starting_DPI) / current_DPI;

        
                SetWindowPosition();
            }
            return IntPtr.Zero;
        }

        public void UpdateProgressBar(int progressBarValue)
        {
            // Zero hides the taskbar progress entirely; any other value is mapped from 0 to 100
            // onto 0 to 1, so 50 becomes 0.5.
            taskbarItemInfo.ProgressState = progressBarValue == 0 ? TaskbarItemProgressState.None : TaskbarItemProgressState.Normal;
            taskbarItemInfo.ProgressValue = (double)progressBarValue / 100;
        }

        void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            SetWindowPosition();
        }

        void SetWindowPosition()
        {
           
            // The margins of 7 and 5 grow with DPI. At 96 DPI with a right edge of 1920 and a
            // width of 400, Left = 1920 - 400 - 7 = 1513; at 120 DPI the margin is 8.75.
            Left = workArea_right - this.ActualWidth - 7 * current_DPI / 96.0;

            
            Top = workArea_bottom - this.ActualHeight - 5 * current_DPI / 96.0;
        }

        private void OnScreenSizeChanged()
        {
            // New work area with 100% DPI scale.
            workArea_right = (SystemParameters.WorkArea.Right * starting_DPI) / current_DPI;
            workArea_bottom = (SystemParameters.WorkArea.Bottom * starting_DPI) / current_DPI;

            
            SetWindowPosition();
        }

        /// <summary>
        /// Also handles DPI changes raised by WPF itself, with the same scaling as the WndProc
        /// hook.
        /// </summary>
        protected void OnDpiChanged(object sender, DpiChangedEventArgs e)
        {
            current_DPI = e.NewDpi.PixelsPerInchX;

            
            workArea_right = (SystemParameters.WorkArea.Right * starting_DPI) / current_DPI;
            workArea_bottom = (SystemParameters.WorkArea.Bottom * starting_DPI) / current_DPI;

            SetWindowPosition();
        }

        /// <summary>
        /// Runs through Dispatcher.Invoke so callers on other threads can use it. Setting Topmost
        /// on and then off brings the window to the front while leaving it not topmost afterwards.
        /// </summary>
        public void Restore()
        {
            Dispatcher.Invoke(() =>
            {
                Topmost = true;
                WindowState = WindowState.Normal;
                Topmost = false;
            });
        }

        /// <summary>
        /// Not marshalled to the UI thread, so callers must already be on it; the summary's
        /// minimise command is.
        /// </summary>
        public void Minimise()
        {
            WindowState = WindowState.Minimized;
        }

        void MinimiseWindow(object sender, RoutedEventArgs e)
        {
            Minimise();
        }

        /// <summary>
        /// Passes null for both sender and args and never cancels, so the close always goes ahead.
        /// </summary>
        private void OnClosing(object sender, CancelEventArgs e)
        {
            Tracer.WriteLine(Category.Trace, "Closing progress toast stack");
            OnClosingEvent?.Invoke(null, null);
        }

        void IProgressToastsWindow.Show()
        {
            Show();
        }

        void IProgressToastsWindow.Close()
        {
            Close();
        }
    }
}
