using System;
using System.Drawing;
using System.Windows.Forms;

namespace SplashScreenThreaded
{
    /// <summary>
    /// Start-up splash window with its own message loop on the calling thread. It closes itself
    /// as soon as another window of the program is visible, or after MaxSeconds.
    /// </summary>
    public static class SplashScreen
    {
        private const int MaxSeconds = 30;
        private static volatile string statusText = "";

        public static void ShowSplashScreen()
        {
            // Mono's WinForms crashes natively now and then when a second thread runs a message
            // loop while the main form starts: there the splash is left out.
            if (Type.GetType("Mono.Runtime") != null)
            {
                return;
            }
            try
            {
                using (Form form = CreateForm())
                {
                    Application.Run(form);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Splash screen not shown: " + ex.Message);
            }
        }

        public static void UpdateStatusText(string text)
        {
            statusText = text ?? "";
        }

        private static Form CreateForm()
        {
            Form form = new Form();
            form.FormBorderStyle = FormBorderStyle.None;
            form.StartPosition = FormStartPosition.CenterScreen;
            form.ShowInTaskbar = false;
            form.TopMost = true;
            form.BackColor = Color.White;
            form.ClientSize = new Size(360, 140);

            Label title = new Label();
            title.Text = "BrariVio";
            title.Font = new Font(FontFamily.GenericSansSerif, 20f, FontStyle.Bold);
            title.TextAlign = ContentAlignment.MiddleCenter;
            title.Dock = DockStyle.Fill;

            Label status = new Label();
            status.TextAlign = ContentAlignment.MiddleLeft;
            status.Dock = DockStyle.Bottom;
            status.Height = 28;
            status.Padding = new Padding(8, 0, 0, 0);

            form.Controls.Add(title);
            form.Controls.Add(status);

            DateTime started = DateTime.Now;
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                status.Text = statusText;
                if (OtherFormVisible(form) || (DateTime.Now - started).TotalSeconds > MaxSeconds)
                {
                    timer.Stop();
                    form.Close();
                }
            };
            form.Shown += delegate { timer.Start(); };
            form.FormClosed += delegate { timer.Dispose(); };
            return form;
        }

        private static bool OtherFormVisible(Form splash)
        {
            try
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (f != splash && f.Visible)
                        return true;
                }
            }
            catch (InvalidOperationException)
            {
                // the list changed on the main thread while being read; try again next tick
            }
            return false;
        }
    }
}
