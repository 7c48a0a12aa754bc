/*
 * Finds a companion native DLL next to a driver executable and calls one exported function from it
 * to show help for a printer. The constructor works out the DLL path once and stores it in
 * ModulePath. ShowHelp then loads that DLL, opens the printer, converts its string arguments to
 * BSTRs and calls the export through a delegate. Each handle and BSTR that ShowHelp acquires is
 * released before it returns.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;

namespace Preview
{
    internal class WebSupportAdaptor
    {
        // import WIN32 APIs to operate with DLL
        [DllImport("kernel32.dll", EntryPoint = "LoadLibrary")]
        private static extern IntPtr LoadLibrary([MarshalAs(UnmanagedType.LPStr)]string lpLibFileName);
        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress")]
        private static extern IntPtr GetProcAddress(IntPtr hModule, [MarshalAs(UnmanagedType.LPStr)]  string lpProcName);
        [DllImport("kernel32.dll", EntryPoint = "FreeLibrary")]
        private static extern bool FreeLibrary(IntPtr hModule);
        [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool OpenPrinter(string pPrinterName, out IntPtr hPrinter, IntPtr pDefault);
        [DllImport("winspool.drv", EntryPoint = "ClosePrinter", SetLastError = true)]
        private static extern bool ClosePrinter(IntPtr hPrinter);

        //save dllpath in constructor
        protected string ModulePath;

        // save the assembly of the loaded module
        protected System.Reflection.Assembly loadedAssembly = null;

        /// <summary>
        /// Builds ModulePath from the driver path by replacing the last "pv" with "ei" and then the
        /// last "exe" with "dll", matching without regard to case. For example, "c:\drv\abcpv.exe"
        /// becomes "c:\drv\abcei.dll". If path is null, or "pv" is absent or at index 0, ModulePath
        /// stays null and ShowHelp does nothing.
        /// </summary>
        public WebSupportAdaptor(string path)
        {
            if (path != null)
            {
                int nReplaceIndex = path.ToLower().LastIndexOf("pv");
                // learn the path of the dll form the path of the driver
                if (nReplaceIndex > 0)
                {


                    ModulePath = path.Remove(nReplaceIndex, 2);
                    ModulePath = ModulePath.Insert(nReplaceIndex, "ei");
                    nReplaceIndex = ModulePath.ToLower().LastIndexOf("exe");
                    if (nReplaceIndex >= 0)
                    {
                        ModulePath = ModulePath.Remove(nReplaceIndex, 3);
                        ModulePath = ModulePath.Insert(nReplaceIndex, "dll");
                    }
                }
            }
        }


        /// <summary>
        /// Returns true when the DLL is not found, so a caller sees false only when the module was
        /// present but the printer could not be opened or some step threw. The bool that the export
        /// returns is ignored.
        /// </summary>
        public bool ShowHelp(string PrinterName, string DriverName, string MDLName, string DriverVersion, string UILanguage)
        {
            bool bRet = true;

            //check if dll exists where it should exist
            if (ModulePath != null && File.Exists(ModulePath))
            {
                IntPtr szPrinterName = IntPtr.Zero;
                IntPtr szDriverName = IntPtr.Zero;
                IntPtr szMDLName = IntPtr.Zero;
                IntPtr szDriverVer = IntPtr.Zero;
                IntPtr szLNG = IntPtr.Zero;

                IntPtr hmodule1 = IntPtr.Zero;
                IntPtr hPrinter = IntPtr.Zero;
                try
                {
                    // load a module
                    hmodule1 = LoadLibrary(ModulePath);

                    if (hmodule1 != IntPtr.Zero)
                    {
                        //get function pointer
                        IntPtr pfn1 = GetProcAddress(hmodule1, "ExecuteWEBMButtonFromXPSPV");
                        // If the export is not found, pfn1 is zero and this call throws, which the
                        // catch turns into a false result.
                        ExecuteWEBMButton func1 = (ExecuteWEBMButton)Marshal.GetDelegateForFunctionPointer(pfn1, typeof(ExecuteWEBMButton));

                        //check if printer exists
                        if (OpenPrinter(PrinterName, out hPrinter, IntPtr.Zero) == false)
                            bRet = false;

                        if (bRet == true)
                        {
                            // BSTRs are allocated only after the printer has opened, so the
                            // cleanup below checks each pointer for zero before freeing it.
                            szPrinterName = Marshal.StringToBSTR(PrinterName);
                            szDriverName = Marshal.StringToBSTR(DriverName);
                            szMDLName = Marshal.StringToBSTR(MDLName);
                            szDriverVer = Marshal.StringToBSTR(DriverVersion);
                            szLNG = Marshal.StringToBSTR(UILanguage);

                            func1(hPrinter, IntPtr.Zero, szPrinterName, szDriverName, szMDLName, 1, szDriverVer, szLNG);
                        }
                    }
                }
                catch
                {
                    // Catching everything lets execution fall through to the cleanup below, so
                    // that cleanup runs on both success and failure.
                    bRet = false;
                }
                //Free memory in any case
                if (szPrinterName != IntPtr.Zero)
                    Marshal.FreeBSTR(szPrinterName);
                if (szDriverName != IntPtr.Zero)
                    Marshal.FreeBSTR(szDriverName);
                if (szMDLName != IntPtr.Zero)
                    Marshal.FreeBSTR(szMDLName);
                if (szDriverVer != IntPtr.Zero)
                    Marshal.FreeBSTR(szDriverVer);
                if (szLNG != IntPtr.Zero)
                    Marshal.FreeBSTR(szLNG);
                // The printer handle and the module are released last, so the module is freed only
                // after the call into it has returned.
                if (hPrinter != IntPtr.Zero)
                    ClosePrinter(hPrinter);
                //free module
                if (hmodule1 != IntPtr.Zero)
                    FreeLibrary(hmodule1);
            }
            return bRet;
        }


        #region Delegates

        //defines for called functions
        private delegate bool ExecuteWEBMButton(IntPtr hPrinter, IntPtr Reserved,
            IntPtr PrinterName, IntPtr DriverName,
            IntPtr MDLName, Int32 DriverType, IntPtr DriverVer,
            IntPtr LNG);

        #endregion
    }
}
