using System.Windows;

namespace preview
{
    /// <summary>
    /// Interaction logic for Window2.xaml
    /// </summary>
    public partial class Window2 : Window
    {
        /// <summary>
        /// The go-to-page dialog lists the pages and writes the chosen one back to the owner. The
        /// owner goes there when the dialog closes with PageSelectFlag set.
        /// </summary>
        private Window1 OwnerWindow;

        public Window2(Window1 owner, StrRes.LoadDat res)
        {
            InitializeComponent();
            OwnerWindow = owner;
            // Only OK sets the flag again, so a flag left by an earlier dialog does not count.
            OwnerWindow.PageSelectFlag = false;
            Title = res.GetMenuPageSelect();
            ButtonOK.Content = res.GetOK();
            ButtonCancel.Content = res.GetCancel();
        }

        public void SetListItem(int count)
        {
            for (int i = 1; i <= count; i++)
                PageList.Items.Add(i);
            PageList.SelectedIndex = OwnerWindow.GetViewPageNum() - 1;
            if (PageList.SelectedItem != null)
                PageList.ScrollIntoView(PageList.SelectedItem);
        }

        public void OKClick(object sender, RoutedEventArgs e)
        {
            // With no selection the page is 0, which the owner clamps to 1.
            OwnerWindow.SelectPage = PageList.SelectedIndex + 1;
            OwnerWindow.PageSelectFlag = true;
            Close();
        }

        public void CancelClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
