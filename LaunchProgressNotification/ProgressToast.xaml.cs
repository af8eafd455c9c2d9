/*
 * Code-behind for the progress toast user control; construction only loads its XAML-defined
 * content.
 */
using System.Windows;
using System.Windows.Controls;

namespace LaunchProgressNotification
{
    /// <summary>
    /// Interaction logic for ProgressToast.xaml
    /// </summary>
    public partial class ProgressToast : UserControl
    {
        public ProgressToast()
        {
            this.InitializeComponent();
        }
    }
}
