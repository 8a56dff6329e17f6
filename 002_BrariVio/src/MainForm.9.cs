using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Ribbon;

namespace BrariVio
{
    public partial class MainForm : C1RibbonForm
    {
        public void LocationTrackingSetUI(LocationLeftPane.NodeType type, int index) { }
        void rbtnLTFGAdd_Click(object sender, EventArgs e) { }
        void OnShowZalnoFenReportClick(object sender, EventArgs e) { }
        void OnDownloadZalnoFenReportClick(object sender, EventArgs e) { }
        void OnDownloadSelectedReportClick(object sender, EventArgs e) { }
        void OnCalculateLogDegradationClick(object sender, EventArgs e) { }
        void OnShowAssociationClick(object sender, EventArgs e) { }
        void OnSendStaticClientListClick(object sender, EventArgs e) { }
        void OnDownloadDetectorReportClick(object sender, EventArgs e) { }
        void OnShowDetectorReportClick(object sender, EventArgs e) { }
        void OnLogReportClick(object sender, EventArgs e) { }
        void OnSessionDetectorReportClick(object sender, EventArgs e) { }
        void OnShowStaticClientReportClick(object sender, EventArgs e) { }
    }
}
