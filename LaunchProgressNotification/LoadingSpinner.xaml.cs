using System.Windows.Controls;

namespace LaunchProgressNotification
{
    /// <summary>
    /// A ring that turns while it is shown.
    /// </summary>
    public partial class LoadingSpinner : UserControl
    {
        public LoadingSpinner()
        {
            InitializeComponent();
        }
    }
}
