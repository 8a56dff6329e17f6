/*
 * Sets up Windows Forms rendering, calls MainForm.LaunchSplashScreen, then runs the main form's
 * message loop until it closes.
 */
using System;
using System.Windows.Forms;

namespace BrariVio
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            MainForm.LaunchSplashScreen();
            Application.Run(new MainForm());
        }
    }
}
