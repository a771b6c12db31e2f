/*
 * Lets only one copy of the program run at a time. The first process to create the named mutex
 * owns it and opens Form1. A later process finds the mutex already made, restores and brings
 * forward the main window of each other process with the same process name, and exits without
 * opening a form.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace Main {
    internal static class Program {
        /// <summary>
        /// The ShowWindow command that restores a minimized or maximized window to its normal size
        /// and position.
        /// </summary>
        private const int SW_RESTORE = 9;
        [DllImport("user32.dll")]
        static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
        [DllImport("user32.dll")]
        static extern bool SetForegroundWindow(IntPtr hWnd);
        [DllImport("user32.dll")]
        static extern int RegisterWindowMessage(string lpString);
        private static Mutex _mutex;
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            bool createdNew;
            // createdNew is false when a mutex of this name already exists, so this process does
            // not own it.
            _mutex = new Mutex(true, "YourAppName", out createdNew);
            if (!createdNew)
            {
                System.Diagnostics.Process currentProcess = System.Diagnostics.Process.GetCurrentProcess();
                foreach (System.Diagnostics.Process process in System.Diagnostics.Process.GetProcessesByName(currentProcess.ProcessName))
                {
                    // The process list includes this process, since it shares the name.
                    if (process.Id != currentProcess.Id)
                    {
                        RegisterWindowMessage("WM_ACTIVATE_FIRST");
                        IntPtr windowHandle = process.MainWindowHandle;
                        // MainWindowHandle is zero when that process has no main window, so there
                        // is nothing to restore.
                        if (windowHandle != IntPtr.Zero)
                        {
                            ShowWindow(windowHandle, SW_RESTORE); // 恢复窗口
                            SetForegroundWindow(windowHandle); // 将窗口置于前台
                        }
                    }
                }
                return;
            }
             
            Application.EnableVisualStyles(); 
            Application.SetCompatibleTextRenderingDefault(false); 
            Application.Run(new Form1()); 
            // Keeps the mutex referenced until Application.Run returns, so this process holds it
            // while the form is open.
            GC.KeepAlive(_mutex);
        }
    }
}
