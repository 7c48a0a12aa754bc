using System.Windows;

namespace preview
{
    /// <summary>
    /// Interaction logic for Window3.xaml
    /// </summary>
    public partial class Window3 : Window
    {
        /// <summary>
        /// The About dialog shows the message at the given position with one OK button.
        /// </summary>
        public Window3(string message, string title, double left, double top)
        {
            InitializeComponent();
            Message.Text = message;
            Title = title;
            Left = left;
            Top = top;
        }

        public void OKClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
