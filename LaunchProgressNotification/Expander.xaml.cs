/*
 * Shows or hides a details area from one button and exposes that state as the
 * ExpandedDetailsVisibility dependency property, which markup can bind to. The button's content
 * switches between the Expand and Collapse resources. Whenever the control becomes hidden, it
 * resets to collapsed, so it always reappears folded.
 */
using System.Windows;
using System.Windows.Controls;

namespace LaunchProgressNotification
{
    public partial class Expander : UserControl
    {
        /// <summary>
        /// Local toggle state; the dependency property below carries the visible result.
        /// </summary>
        bool isExpanded = false;
        public static readonly DependencyProperty ExpandedDetailsVisibilityProperty =
            DependencyProperty.Register("ExpandedDetailsVisibility", typeof(System.Windows.Visibility), typeof(Expander),
                new PropertyMetadata(Visibility.Collapsed));

        public Visibility ExpandedDetailsVisibility
        {
            get { return (Visibility)GetValue(ExpandedDetailsVisibilityProperty); }
            set { SetValue(ExpandedDetailsVisibilityProperty, value); }
        }

        public Expander()
        {
            InitializeComponent();
        }

        void ExpandButton_Click(object sender, RoutedEventArgs e)
        {
            isExpanded = !isExpanded;
            expandButton.Content = isExpanded ? FindResource("Collapse") : FindResource("Expand");
            ExpandedDetailsVisibility = isExpanded ? Visibility.Visible : Visibility.Collapsed;
        }

        void Expander_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // NewValue is false when the control stops being visible, for example when its parent
            // card collapses the expander.
            if (!(bool)e.NewValue)
            {
                isExpanded = false;
                expandButton.Content = FindResource("Expand");
                ExpandedDetailsVisibility = Visibility.Collapsed;
            }
        }
    }
}
