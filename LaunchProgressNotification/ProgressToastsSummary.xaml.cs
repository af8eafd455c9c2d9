/*
 * Code-behind for the summary header control; it only loads its markup.
 */
using System.Windows.Controls;

namespace LaunchProgressNotification
{
    public partial class ProgressToastsSummary : UserControl
    {
        public ProgressToastsSummary()
        {
            InitializeComponent();
        }
    }
}
