/*
 * Starts the preview only when the process gets exactly six command-line arguments, and shuts down
 * otherwise. An unhandled UI exception shows the localized error text loaded from the last
 * argument, is marked handled, and closes the window without its confirmation prompt.
 */
using System;
using System.Windows;

namespace preview
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private Window1 mainWindow;
        private StrRes.LoadDat ResString;
        private string ErrMsg;

        private void AppStartup(object sender, StartupEventArgs args)
        {
            // Index 0 is the executable path, so indices 1 to 5 carry the caller's values.
            if (Environment.GetCommandLineArgs().Length == 6)
            {
                mainWindow = new Window1();
                mainWindow.arg = Environment.GetCommandLineArgs();
                ResString = new StrRes.LoadDat(mainWindow.arg[5]);    // Localized String
                ErrMsg = ResString.GetErrorMsg();
                mainWindow.Show();
            }
            else
            {
                Shutdown();
            }
        }

        private void CatchException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs args)
        {
            if (ErrMsg != null && ErrMsg != "") MessageBox.Show(ErrMsg);
            args.Handled = true;
            mainWindow.SetCloseFlag();
            mainWindow.Close();
        }

    }
}
