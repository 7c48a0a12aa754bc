/*
 * Shows a print job as an XPS document and reports the user's choice back through a flag file
 * whose path comes from the command line. WindowLoaded reads the job name, page count, flag path,
 * copies and resource name from the arguments, builds the document, localizes the UI and starts a
 * background thread that polls the flag file. When that file disappears, the thread saves the
 * window placement and ends the process. Choosing print writes "0" into the flag file, cancelling
 * leaves it as it is, and both close the window. Window size, position and maximized state are
 * read from the registry in the constructor and written back by SetCurrentSize.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Printing;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using System.Threading;
using System.IO;
using Microsoft.Win32;

namespace preview
{
    /// <summary>
    /// Interaction logic for Window1.xaml
    /// </summary>
    public partial class Window1 : Window
    {
        private CreateXPSDocument createXPSDoc;
        /// <summary>
        /// The 1-based page the viewer shows. PageChange compares it with the viewer's
        /// MasterPageNumber to find which navigation controls the old page had disabled before it
        /// overwrites the value.
        /// </summary>
        private int ViewPage = 1;
        /// <summary>
        /// 0 means normal and 1 means maximized, as last recorded by SizeChange. A minimized state
        /// leaves it unchanged, so SetCurrentSize can tell whether a minimized window was maximized
        /// before.
        /// </summary>
        private int CurrentWindowState;
        /// <summary>
        /// Stays false until WindowLoaded has attached the document, so PageChange ignores page
        /// events raised during setup.
        /// </summary>
        private bool PageCountFlag = false;
        /// <summary>
        /// When true, ClosePreview closes without asking. It is set by print, cancel, a load
        /// failure, and by App on an unhandled exception.
        /// </summary>
        private bool CloseFlag = false;
        /// <summary>
        /// Read by SelectWindow_Closed, which jumps to SelectPage only when this flag is true.
        /// </summary>
        public bool PageSelectFlag = false;
        public int SelectPage;
        static string _contentDir = ".";
        private StrRes.LoadDat ResString;
        /// <summary>
        /// Kept as the argument text. It is converted with Convert.ToInt32 where a number is
        /// needed, and PageChange compares it as text with ViewPage.ToString().
        /// </summary>
        private string TotalPageNum;
        private string JobName;
        /// <summary>
        /// While this file exists, the monitor thread keeps waiting. Printing writes into it.
        /// </summary>
        private string FlagFilePath;
        private string Copies;
        private string LocalizeRes;
        /// <summary>
        /// Substituted for the "%s" token in the About text.
        /// </summary>
        private string VersionInfo = "5.20";
        private Thread MonitorJobCancel;
        /// <summary>
        /// The full command line, set by App before Show. Indices 1 to 5 are the job name, page
        /// count, flag file path, copies and resource name.
        /// </summary>
        public string[] arg;

        public Window1()
        {
            InitializeComponent();
            int dispHight, dispWidth, height, width;
            // The working area excludes the taskbar. Its size bounds the window restored from
            // saved settings.
            System.Drawing.Rectangle workingRectangle = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea;
            dispHight = workingRectangle.Height;
            dispWidth = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width;

            try
            {
                // If the key or a value is missing or is not an integer, the unboxing cast throws.
                // The catch below then centres the window at its XAML size.
                height = (int)Registry.GetValue(@"HKEY_CURRENT_USER\Software\BrideRel\IJ Printer Driver\IJ Previewer", "height", Height);
                width = (int)Registry.GetValue(@"HKEY_CURRENT_USER\Software\BrideRel\IJ Printer Driver\IJ Previewer", "width", Width);
                // A saved width wider than the screen is clamped and pinned to the left edge.
                // Otherwise the saved x position is used, defaulting to centred: width 1000 on a
                // 1920-wide area gives Left (1920-1000)/2 = 460.
                if (width > dispWidth)
                {
                    Width = dispWidth;
                    Left = 0;
                }
                else
                {
                    Width = width;
                    Left = (int)Registry.GetValue(@"HKEY_CURRENT_USER\Software\BrideRel\IJ Printer Driver\IJ Previewer", "pos_x", (dispWidth - width) / 2);
                }
                // Keeps a stale saved position on screen. For example, Left 1500 with Width 1000
                // on a 1920-wide area becomes 920.
                if (Left < 0) Left = 0;
                else if (Left + Width > dispWidth) Left = dispWidth - Width;

                if (height > dispHight)
                {
                    Height = dispHight;
                    Top = 0;
                }
                else
                {
                    Height = height;
                    Top = (int)Registry.GetValue(@"HKEY_CURRENT_USER\Software\BrideRel\IJ Printer Driver\IJ Previewer", "pos_y", (dispHight - height) / 2);
                }
                if (Top < 0) Top = 0;
                else if (Top + Height > dispHight) Top = dispHight - Height;

                // A stored maximize value of 1 reopens the window maximized. The normal bounds set
                // above still apply when it is restored.
                if (1 == (int)Registry.GetValue(@"HKEY_CURRENT_USER\Software\BrideRel\IJ Printer Driver\IJ Previewer", "maximize", 0)) WindowState = WindowState.Maximized;
            }
            catch
            {
                // Fallback that uses the XAML default size, clamped to the working area and
                // centred.
                if (Width > dispWidth)
                {
                    Width = dispWidth;
                    Left = 0;
                }
                else Left = (dispWidth - Width) / 2;
                if (Height > dispHight)
                {
                    Height = dispHight;
                    Top = 0;
                }
                else Top = (dispHight - Height) / 2;
            }
        }

        /// <summary>
        /// Removes the generated preview package file when the window object is finalized.
        /// </summary>
        ~Window1()
        {
            DeletePreviewDoc();
        }

        public int GetViewPageNum()
        {
            return ViewPage;
        }

        public void SetCloseFlag()
        {
            CloseFlag = true;
        }

        /// <summary>
        /// Runs on the background thread and polls every 100 ms. Once the flag file is gone, it
        /// saves the placement and ends the whole process with exit code 1, without running
        /// ClosePreview.
        /// </summary>
        private void StartMonitorThread()
        {
            while (true)
            {
                if (!File.Exists(FlagFilePath)) break;
                Thread.Sleep(100);
            }
            // The window's bounds can only be read on its own thread.
            Dispatcher.Invoke(SetCurrentSize);
            System.Environment.Exit(1);
        }

        public void WindowLoaded(object sender, System.EventArgs e)
        {
            ThreadStart jobCancelThreadStart = new ThreadStart(this.StartMonitorThread);
            MonitorJobCancel = new Thread(jobCancelThreadStart);

            //Prepare Preview Document
            JobName = arg[1];
            TotalPageNum = arg[2];
            FlagFilePath = arg[3];
            Copies = arg[4];
            LocalizeRes = arg[5];
            // CreateXPSDocument is given the flag path and page count. Its PageNum and
            // _xpsDocument feed the viewer further down.
            createXPSDoc = new CreateXPSDocument(FlagFilePath, TotalPageNum);
            createXPSDoc.CreateXPS();
            ResString = new StrRes.LoadDat(LocalizeRes);    // Localized String
            LocalizeString();
            // The monitor starts after FlagFilePath is set, because it polls that path.
            MonitorJobCancel.Start();

            //Set information
            PreviewWindow.Status_All.Text = ResString.GetStatTotal().Replace("%4d", TotalPageNum);
            // Each status template holds a "%4d" token that is replaced by plain text, so page 3
            // simply puts "3" in place of the token.
            PreviewWindow.Status_Current.Text = ResString.GetStatPage().Replace("%4d", ViewPage.ToString());
            PreviewWindow.Status_Copies.Text = ResString.GetStatCopies().Replace("%4d", Copies);
            // LocalizeString has just set the title to end with " - ", so the job name is appended
            // after it. Reversing these two calls would lose the job name.
            PreviewWindow.Title = PreviewWindow.Title + JobName;

            PreviewWindow.Topmost = false;
            // A one-page job never changes page, so all navigation menus and buttons are disabled
            // up front and shown with their grey images.
            if (Convert.ToInt32(TotalPageNum) == 1)
            {
                Page_Back.IsEnabled = false;
                Page_First.IsEnabled = false;
                Page_Next.IsEnabled = false;
                Page_Last.IsEnabled = false;
                Page_Select.IsEnabled = false;
                Button_First.IsEnabled = false;
                Button_Back.IsEnabled = false;
                Button_Next.IsEnabled = false;
                Button_Last.IsEnabled = false;
                System.Windows.Controls.Image rsce_dfirst = (System.Windows.Controls.Image)this.Resources["disfirst"];
                FButtonImg.Source = rsce_dfirst.Source;
                System.Windows.Controls.Image rsce_dlast = (System.Windows.Controls.Image)this.Resources["dislast"];
                LButtonImg.Source = rsce_dlast.Source;
                System.Windows.Controls.Image rsce_dpre = (System.Windows.Controls.Image)this.Resources["dispre"];
                PButtonImg.Source = rsce_dpre.Source;
                System.Windows.Controls.Image rsce_dnext = (System.Windows.Controls.Image)this.Resources["disnext"];
                NButtonImg.Source = rsce_dnext.Source;
            }

            try
            {
                // A page count of zero leaves the viewer empty. If opening the sequence throws,
                // CloseFlag is set first so the window closes without the prompt.
                if (createXPSDoc.PageNum != 0)
                {
                    FixedDocumentSequence docRet = createXPSDoc._xpsDocument.GetFixedDocumentSequence();
                    if (docRet != null)
                        docViewer.Document = createXPSDoc._xpsDocument.GetFixedDocumentSequence();
                }
            }
            catch
            {
                CloseFlag = true;
                Close();
            }

            // Selects the whole-page zoom option and fits the pages. Only after that does
            // PageCountFlag let page events update the navigation state.
            All.IsSelected = true;
            docViewer.FitToMaxPagesAcross();
            PageCountFlag = true;
            Activate();
            Focus();
        }

        /// <summary>
        /// Return prints and Escape cancels, exactly like the buttons. Home and End scroll one page
        /// width left or right, not to the document's ends.
        /// </summary>
        public void WindowKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Return:
                    StartPrint(null, null);
                    break;
                case Key.Escape:
                    CancelPrint(null, null);
                    break;
                case Key.Down:
                    docViewer.MoveDown();
                    break;
                case Key.Up:
                    docViewer.MoveUp();
                    break;
                case Key.Right:
                    docViewer.MoveRight();
                    break;
                case Key.Left:
                    docViewer.MoveLeft();
                    break;
                case Key.PageUp:
                    docViewer.ScrollPageUp();
                    break;
                case Key.PageDown:
                    docViewer.ScrollPageDown();
                    break;
                case Key.End:
                    docViewer.ScrollPageRight();
                    break;
                case Key.Home:
                    docViewer.ScrollPageLeft();
                    break;
                default:
                    break;
            }
        }

        public void WindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {}

        public void CloseWindow(object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Each zoom handler marks its own option as selected and applies the matching zoom
        /// percentage. The whole-page option fits as many pages across as possible.
        /// </summary>
        public void AllView(object sender, System.EventArgs e)
        {
            docViewer.FitToMaxPagesAcross();
            All.IsSelected = true;
        }

        public void StatusBarLoaded(object sender, System.EventArgs e)
        {
            docViewer.FitToMaxPagesAcross();
        }

        public void HalfView(object sender, System.EventArgs e)
        {
            Half.IsSelected = true;
            docViewer.Zoom = 50;
        }

        public void NormalView(object sender, System.EventArgs e)
        {
            Normal.IsSelected = true;
            docViewer.Zoom = 100;
        }

        public void TwoTimesView(object sender, System.EventArgs e)
        {
            TwoTimes.IsSelected = true;
            docViewer.Zoom = 200;
        }

        public void FourTimesView(object sender, System.EventArgs e)
        {
            FourTimes.IsSelected = true;
            docViewer.Zoom = 400;
        }

        public void GoNext(object sender, System.EventArgs e)
        {
            docViewer.NextPage();
        }

        public void GoBack(object sender, System.EventArgs e)
        {
            docViewer.PreviousPage();
        }

        public void GoFirst(object sender, System.EventArgs e)
        {
            docViewer.FirstPage();
        }

        public void GoLast(object sender, System.EventArgs e)
        {
            docViewer.LastPage();
        }

        /// <summary>
        /// Opens the page chooser with Show and disables this window until the chooser's Closed
        /// event. This gives modal behaviour while Show returns at once. The chooser's list is
        /// filled from the total page count.
        /// </summary>
        public void PageSelect(object sender, System.EventArgs e)
        {
            Window2 win2 = new Window2(this, ResString);
            win2.Owner = this;
            win2.SetListItem(Convert.ToInt32(TotalPageNum));
            win2.Closed += new EventHandler(SelectWindow_Closed); 
            win2.Show();
            this.IsEnabled = false;
        }

        /// <summary>
        /// Clamps the chosen page before navigating. With 10 pages, 12 becomes 10 and 0 becomes 1.
        /// </summary>
        public void SelectWindow_Closed(object sender, System.EventArgs e)
        {
            this.IsEnabled = true;
            if (PageSelectFlag == true)
            {
                if (SelectPage > Convert.ToInt32(TotalPageNum))
                    SelectPage = Convert.ToInt32(TotalPageNum);
                else if (SelectPage < 1)
                    SelectPage = 1;
                docViewer.GoToPage(SelectPage);
            }
        }

        public void ShowAbout(object sender, System.EventArgs e)
        {
            // The About text gets the version in place of "%s". The dialog opens at this window's
            // left edge, 100 units below its top.
            Window3 win3 = new Window3(ResString.GetAbout().Replace("%s", VersionInfo), ResString.GetAboutTitle(), Left, Top + 100);
            win3.Owner = this;
            win3.Closed += new EventHandler(AboutWindow_Closed);
            win3.Show();
            this.IsEnabled = false;
        }

        public void AboutWindow_Closed(object sender, System.EventArgs e)
        {
            this.IsEnabled = true;
        }

        public void ZoomChange(object sender, System.EventArgs e)
        {
            // The selected index follows the combo items in order: 0 fits pages across, and 1 to 4
            // set 50, 100, 200 and 400 percent.
            if (cbMode.SelectedIndex == 0) docViewer.FitToMaxPagesAcross();
            else if (cbMode.SelectedIndex == 1) docViewer.Zoom = 50;
            else if (cbMode.SelectedIndex == 2) docViewer.Zoom = 100;
            else if (cbMode.SelectedIndex == 3) docViewer.Zoom = 200;
            else if (cbMode.SelectedIndex == 4) docViewer.Zoom = 400;
        }

        /// <summary>
        /// CloseFlag is set before Close so ClosePreview saves the placement without asking again.
        /// The print flag is written before the document is detached.
        /// </summary>
        public void StartPrint(object sender, System.EventArgs e)
        {
            CloseFlag = true;
            SetPrintFlag(true);
            docViewer.Document = null;
            Close();
        }

        /// <summary>
        /// Same close path as printing, but SetPrintFlag(false) leaves the flag file unchanged.
        /// </summary>
        public void CancelPrint(object sender, System.EventArgs e)
        {
            CloseFlag = true;
            SetPrintFlag(false);
            docViewer.Document = null;
            Close();
        }

        public void SetPrintFlag(bool printflag)
        {
            // Only a true argument touches the file. It is opened or created, and the single UTF-8
            // character "0" is written at its start.
            if (printflag == true)
            {
                FileStream file = File.Open(FlagFilePath, FileMode.OpenOrCreate);
                UTF8Encoding UTF8encoding = new UTF8Encoding(true);
                byte[] byteFile1 = UTF8encoding.GetBytes("0");
                file.Write(byteFile1, 0, byteFile1.Length);
                file.Close();
            }
        }

        public void SizeChange(object sender, EventArgs e)
        {
            // With whole-page zoom selected, every resize refits the pages to the new size.
            if (All.IsSelected)
                docViewer.FitToMaxPagesAcross();

            // A minimized window matches neither branch, so the last normal or maximized state is
            // kept.
            if (WindowState == WindowState.Normal)
            {
                CurrentWindowState = 0;
            }
            else if (WindowState == WindowState.Maximized)
            {
                CurrentWindowState = 1;
            }
        }

        public void PageChange(object sender, System.EventArgs e)
        {
            // Runs only after loading and only on a real page change. For example, moving from
            // page 1 to 2 of 5 first re-enables first/back, then updates ViewPage and the status
            // text, and disables nothing new.
            if (PageCountFlag == true && ViewPage != docViewer.MasterPageNumber)
            {
                // Undoes whatever the old page disabled: first/back on page 1, or next/last on the
                // last page.
                if (ViewPage == 1)
                {
                    Page_Back.IsEnabled = true;
                    Page_First.IsEnabled = true;
                    Button_First.IsEnabled = true;
                    Button_Back.IsEnabled = true;
                    System.Windows.Controls.Image rsce_first = (System.Windows.Controls.Image)this.Resources["first"];
                    FButtonImg.Source = rsce_first.Source;
                    System.Windows.Controls.Image rsce_pre = (System.Windows.Controls.Image)this.Resources["pre"];
                    PButtonImg.Source = rsce_pre.Source;
                }
                else if (ViewPage.ToString() == TotalPageNum)
                {
                    Page_Next.IsEnabled = true;
                    Page_Last.IsEnabled = true;
                    Button_Next.IsEnabled = true;
                    Button_Last.IsEnabled = true;
                    System.Windows.Controls.Image rsce_next = (System.Windows.Controls.Image)this.Resources["next"];
                    NButtonImg.Source = rsce_next.Source;
                    System.Windows.Controls.Image rsce_last = (System.Windows.Controls.Image)this.Resources["last"];
                    LButtonImg.Source = rsce_last.Source;
                }
                ViewPage = docViewer.MasterPageNumber;
                PreviewWindow.Status_Current.Text = ResString.GetStatPage().Replace("%4d", ViewPage.ToString());
                
                // Disables the controls that make no sense on the new page and swaps in their grey
                // images.
                if (ViewPage == 1)
                {
                    Page_Back.IsEnabled = false;
                    Page_First.IsEnabled = false;
                    Button_First.IsEnabled = false;
                    Button_Back.IsEnabled = false;
                    System.Windows.Controls.Image rsce_dfirst = (System.Windows.Controls.Image)this.Resources["disfirst"];
                    FButtonImg.Source = rsce_dfirst.Source;
                    System.Windows.Controls.Image rsce_dpre = (System.Windows.Controls.Image)this.Resources["dispre"];
                    PButtonImg.Source = rsce_dpre.Source;
                }
                else if (ViewPage.ToString() == TotalPageNum)
                {
                    Page_Next.IsEnabled = false;
                    Page_Last.IsEnabled = false;
                    Button_Next.IsEnabled = false;
                    Button_Last.IsEnabled = false;
                    System.Windows.Controls.Image rsce_dnext = (System.Windows.Controls.Image)this.Resources["disnext"];
                    NButtonImg.Source = rsce_dnext.Source;
                    System.Windows.Controls.Image rsce_dlast = (System.Windows.Controls.Image)this.Resources["dislast"];
                    LButtonImg.Source = rsce_dlast.Source;
                }
            }
        }

        public void ClosePreview(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // A close not started by print, cancel or an error asks the user. Cancel keeps the
            // window open, Yes writes the print flag, and No leaves the flag file as it is.
            if (!CloseFlag)
            {
                String Caption = ResString.GetTitle() + " - " + JobName;
                MessageBoxResult result = MessageBox.Show(ResString.GetConfirm(), Caption, MessageBoxButton.YesNoCancel);
                if (result == MessageBoxResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
                else if (result == MessageBoxResult.Yes)
                    SetPrintFlag(true);
                else
                    SetPrintFlag(false);
                // The monitor thread is stopped and the placement saved. Then the document is
                // detached from the viewer before its XPS package is closed.
                MonitorJobCancel.Abort();
                SetCurrentSize();
                docViewer.Document = null;
                createXPSDoc._xpsDocument.Close();
            }
            else
            {
                // Print and cancel have already detached the document, so this branch only saves
                // the placement and stops the monitor.
                SetCurrentSize();
                MonitorJobCancel.Abort();
            }
        }

        /// <summary>
        /// Also called from the monitor thread through the dispatcher. Any registry error is
        /// swallowed, so closing goes ahead even when the settings cannot be saved.
        /// </summary>
        private void SetCurrentSize()
        {
            try
            {
                Registry.SetValue(@"HKEY_CURRENT_USER\Software\BrideRel\IJ Printer Driver\IJ Previewer", "height", Height, RegistryValueKind.DWord);
                Registry.SetValue(@"HKEY_CURRENT_USER\Software\BrideRel\IJ Printer Driver\IJ Previewer", "width", Width, RegistryValueKind.DWord);
                // While maximized or minimized, Left and Top do not describe the normal window, so
                // RestoreBounds supplies the position to restore. The maximize flag comes from
                // CurrentWindowState, so a window minimized from maximized reopens maximized.
                if (WindowState == WindowState.Maximized || WindowState == WindowState.Minimized)
                {
                    if (CurrentWindowState == 1)
                        Registry.SetValue(@"HKEY_CURRENT_USER\Software\BrideRel\IJ Printer Driver\IJ Previewer", "maximize", 1, RegistryValueKind.DWord);
                    else
                        Registry.SetValue(@"HKEY_CURRENT_USER\Software\BrideRel\IJ Printer Driver\IJ Previewer", "maximize", 0, RegistryValueKind.DWord);
                    Registry.SetValue(@"HKEY_CURRENT_USER\Software\BrideRel\IJ Printer Driver\IJ Previewer", "pos_x", RestoreBounds.Left, RegistryValueKind.DWord);
                    Registry.SetValue(@"HKEY_CURRENT_USER\Software\BrideRel\IJ Printer Driver\IJ Previewer", "pos_y", RestoreBounds.Top, RegistryValueKind.DWord);
                }
                else
                {
                    Registry.SetValue(@"HKEY_CURRENT_USER\Software\BrideRel\IJ Printer Driver\IJ Previewer", "maximize", 0, RegistryValueKind.DWord);
                    Registry.SetValue(@"HKEY_CURRENT_USER\Software\BrideRel\IJ Printer Driver\IJ Previewer", "pos_x", Left, RegistryValueKind.DWord);
                    Registry.SetValue(@"HKEY_CURRENT_USER\Software\BrideRel\IJ Printer Driver\IJ Previewer", "pos_y", Top, RegistryValueKind.DWord);
                }
            }
            catch
            {}
        }

        private void DeletePreviewDoc()
        {
            // Any failure to delete the package file is ignored.
            try
            {
                File.Delete(createXPSDoc.packageName);
            }
            catch
            {}
        }

        private void InitDocumentViewer(string containerName)
        {
            // Loads the named container through the content helper rooted at _contentDir and fits
            // one page's height into the viewer.
            SDKSampleHelper.WPFContent content = new SDKSampleHelper.WPFContent(_contentDir);
            docViewer.Document = content.LoadViewableFixedContent(containerName, true);
            docViewer.FitToHeight();
        }

        private void LocalizeString()
        {
            // Fills the menu headers and the zoom and print button labels from the loaded
            // resource. The title ends with " - " so WindowLoaded can append the job name.
            PreviewWindow.Title = ResString.GetTitle() + " - ";
            PreviewWindow.File_Top.Header = ResString.GetMenuFile();
            PreviewWindow.File_Start.Header = ResString.GetMenuStart();
            PreviewWindow.File_Cancel.Header = ResString.GetMenuCancel();
            PreviewWindow.File_Exit.Header = ResString.GetMenuExit();
            PreviewWindow.Page_Top.Header = ResString.GetMenuPage();
            PreviewWindow.Page_First.Header = ResString.GetMenuPageFirst();
            PreviewWindow.Page_Back.Header = ResString.GetMenuPagePrev();
            PreviewWindow.Page_Next.Header = ResString.GetMenuPageNext();
            PreviewWindow.Page_Last.Header = ResString.GetMenuPageLast();
            PreviewWindow.Page_Select.Header = ResString.GetMenuPageSelect();
            PreviewWindow.Zoom_Top.Header = ResString.GetMenuZoom();
            PreviewWindow.Zoom_Whole.Header = ResString.GetMenuZoomW();
            PreviewWindow.Zoom_50.Header = ResString.GetMenuZoom50();
            PreviewWindow.Zoom_100.Header = ResString.GetMenuZoom100();
            PreviewWindow.Zoom_200.Header = ResString.GetMenuZoom200();
            PreviewWindow.Zoom_400.Header = ResString.GetMenuZoom400();
            PreviewWindow.Help_Top.Header = ResString.GetMenuHelp();
            PreviewWindow.Help_About.Header = ResString.GetMenuAbout();
            PreviewWindow.All.Content = ResString.GetBZoomWhole();
            PreviewWindow.Half.Content = ResString.GetBZoom50();
            PreviewWindow.Normal.Content = ResString.GetBZoom100();
            PreviewWindow.TwoTimes.Content = ResString.GetBZoom200();
            PreviewWindow.FourTimes.Content = ResString.GetBZoom400();
            PreviewWindow.BFileStart.Content = ResString.GetBPrint();
            PreviewWindow.BFileCancel.Content = ResString.GetBCancel();
        }
    }
}
