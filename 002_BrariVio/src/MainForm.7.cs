using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Ribbon;

namespace BrariVio
{
    public partial class MainForm : C1RibbonForm
    {
        const string RbHelpMsgDefaultString = "";
        RibbonComboBox dropDown_polar_mult = new RibbonComboBox();

        /// <summary>
        /// Hands the access point to the propagation worker, which recomputes its coverage.
        /// </summary>
        public void UpdateCoverage(AccessPoint ap)
        {
            drawQueue.Enqueue(ap);
        }

        /// <summary>
        /// The propagation settings changed: the model and every coverage are rebuilt.
        /// </summary>
        void InvalidateDisplayPannel()
        {
            if (matrix != null)
            {
                drawQueue.Enqueue(new DrawingObject { name = "settings" });
            }
            displayPannel.Invalidate();
        }

        // Redraws the coverage after the live state was cleared.
        void eGZ1of8f4W()
        {
            rt_update_ap_inof();
            displayPannel.Invalidate();
        }

        // Hands every access point of the floor to the propagation worker.
        void rt_update_ap_inof()
        {
            if (matrix == null) return;
            foreach (AccessPoint ap in ap_drawing.Objects)
            {
                UpdateCoverage(ap);
            }
        }

        Bitmap ToolImage(byte[] picture)
        {
            if (picture == null || picture.Length == 0) return null;
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream(picture))
            {
                return new Bitmap(ms);
            }
        }

        void HeatmapConstruction(object sender, MouseEventArgs e) { }
        void HeatmapMouseDownHandler(object sender, MouseEventArgs e) { }
        void HeatmapMouseUpHandler(object sender, MouseEventArgs e) { }
        void HeatmapDoubleClickHandler(object sender, MouseEventArgs e) { }
        void SNRHeatmapConstruction(object sender, MouseEventArgs e) { }
        void SNRHeatmapMouseDownHandler(object sender, MouseEventArgs e) { }
        void SNRHeatmapMouseUpHandler(object sender, MouseEventArgs e) { }
        void SNRHeatmapDoubleClickHandler(object sender, MouseEventArgs e) { }
        void refresh_threshold() { }
        // The polar plot multipliers x1..x12 of the spectrum template.
        void template_measureSpectrum()
        {
            for (int i = 1; i <= 12; i++)
            {
                dropDown_polar_mult.Items.Add(new RibbonButton("x" + i));
            }
        }
        void OnShowControlsClick(object sender, EventArgs e) { }
        void OnPropagationToggled(object sender, EventArgs e) { }
        void OnShowQTipClick(object sender, EventArgs e) { }
        void OnOpenMapFilesClick(object sender, EventArgs e) { }
        void OnSetBackgroundClick(object sender, EventArgs e) { }
        void OnRemoveBackgroundClick(object sender, EventArgs e) { }
        void OnShowLabelsClick(object sender, EventArgs e) { }
        void OnRsrpToggleClick(object sender, EventArgs e) { }
        void OnLockLayerToggled(object sender, EventArgs e) { }
        void OnSinrToggleClick(object sender, EventArgs e) { }
        void OnNewColorRangeClick(object sender, EventArgs e) { }
        void OnEditColorRangeClick(object sender, EventArgs e) { }
        void OnCellColorChanged(object sender, EventArgs e) { }
        void OnTransmitterLabelChanged(object sender, EventArgs e) { }
        void OnPowerValueChanged(object sender, EventArgs e) { }
        void OnResetHideValueClick(object sender, EventArgs e) { }
        void OnFemtoSymbolClick(object sender, EventArgs e) { }
        void OnMacroSymbolClick(object sender, EventArgs e) { }
        void OnPicoSymbolClick(object sender, EventArgs e) { }
        void OnRrhSymbolClick(object sender, EventArgs e) { }
        void OnFixedSymbolClick(object sender, EventArgs e) { }
        void OnOmniSymbolClick(object sender, EventArgs e) { }
        void OnSetDefaultAntennaClick(object sender, EventArgs e) { }
        void OnZoomLevelChanged(object sender, EventArgs e) { }
        void OnCutCommandClick(object sender, C1.Win.C1Command.ClickEventArgs e) { }
        void OnCopyCommandClick(object sender, C1.Win.C1Command.ClickEventArgs e) { }
        void OnPasteCommandClick(object sender, C1.Win.C1Command.ClickEventArgs e) { }
        void OnDeleteCommandClick(object sender, C1.Win.C1Command.ClickEventArgs e) { }
        void refresh_zone_layer(object sender, EventArgs e) { }
    }
}
