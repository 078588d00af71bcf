/*
 * Entry point that enables visual styles, sets the default text rendering, and runs the Mainwin
 * form on an STA thread until the form closes.
 */
using System;
using System.Windows.Forms;

namespace WindowsFormsApplication1
{
    static class Program
    {
        /// <summary>
        /// Главная точка входа для приложения.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Mainwin());
        }
    }
}
