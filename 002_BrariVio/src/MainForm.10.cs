using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Ribbon;

namespace BrariVio
{
    public partial class MainForm : C1RibbonForm
    {
        void placeAPHandlerMouseMove(object sender, MouseEventArgs e) { }
        void placeAPHandlerMouseDown(object sender, MouseEventArgs e) { }
        void placeAPHandlerMouseUp(object sender, MouseEventArgs e) { }
        void OnDragModeChanged(object sender, EventArgs e) { }
        void OnEditModeChanged(object sender, EventArgs e) { }
        void OnAddModeChanged(object sender, EventArgs e) { }
        void OnDeleteModeChanged(object sender, EventArgs e) { }
        void OnHighlightModeChanged(object sender, EventArgs e) { }
        void OnZalnoFenFilterChanged(object sender, EventArgs e) { }
        void OnAdminFilterChanged(object sender, EventArgs e) { }
        void OnModelFilterChanged(object sender, EventArgs e) { }
        void OnZoomUnitChanged(object sender, EventArgs e) { }
        void OnAlignRulerStartClick(object sender, C1.Win.C1Command.ClickEventArgs e) { }
        void OnClearRulerClick(object sender, C1.Win.C1Command.ClickEventArgs e) { }
        void OnClearDrawingClick(object sender, C1.Win.C1Command.ClickEventArgs e) { }
    }
}
