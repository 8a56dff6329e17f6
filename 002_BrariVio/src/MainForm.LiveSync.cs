using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Ribbon;

namespace BrariVio
{
    public partial class MainForm : C1RibbonForm
    {
        // On a floor switch while polling runs, the live values already polled go to the new floor's access points.
        void rt_SyncToCurrentAP(object sender, EventArgs e)
        {
            if (scanTimer.Enabled)
            {
                RTDoUpdate();
            }
        }
    }
}
