#region

using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using SVM.Entities;
using Path = System.IO.Path;

#endregion

namespace SVM
{
    internal static class Program
    {
        /// <summary>
        ///     The main entry point for the application.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Costura.AssemblyLoader.Attach();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // The mutex is named after the product, which allows one instance per name. A second
            // launch waits one second for it, logs, and exits.
            using (var mutex = new System.Threading.Mutex(false, Application.ProductName))
            {
                if (!mutex.WaitOne(1000, false))
                {
                    ActionLogger.Instance.Write($"{Application.ProductName} is already open.");
                    return;
                }

                var mainForm = new MainForm();

                mainForm.Disposed += (sender, e) =>
                {
                    ActionLogger.Instance.Write($"Exiting {Application.ProductName}");
                    Application.Exit();
                };

                var key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
                // The Run value is written only when there is no "SVM" entry yet, so a path that
                // is already there is never overwritten. The key is assumed to exist, since
                // OpenSubKey returns null otherwise. The value names the executable in its own
                // folder, BaseDirectory.
                if (!key.GetValueNames().Any(r => r.Equals("SVM")))
                    key.SetValue("SVM", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Application.ProductName + ".exe"));
                key.Close();

                Application.Run(mainForm);
            }
        }
    }
}
