using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Ribbon;

namespace BrariVio
{
    public partial class MainForm : C1RibbonForm
    {
        void OnTxAutoAssignmentClick(object sender, EventArgs e) { }
    }
}
