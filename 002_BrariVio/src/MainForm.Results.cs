using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1Ribbon;
using BrariVio.RTHeatMap;

namespace BrariVio
{
    public partial class MainForm : C1RibbonForm
    {
        // The access point under the mouse among those the device filters show.
        AccessPoint ShownHit(MouseEventArgs e)
        {
            AccessPoint hit = displayPannel.GetAPHitObject(e.X, e.Y) as AccessPoint;
            return hit != null && ShownByFilters(hit) ? hit : null;
        }

        void placeAPHandlerMouseMove(object sender, MouseEventArgs e)
        {
            AccessPointMouseMoveHandler(sender, e);
        }

        // Left: the checked Mode acts on the access point under the mouse (Add places one).
        void placeAPHandlerMouseDown(object sender, MouseEventArgs e)
        {
            displayPannel.update_cursor(e.X, e.Y);
            if (e.Button != MouseButtons.Left || ap_drawing == null || displayPannel.FloorplanImage == null) return;
            if (addModeCheckBox.Checked)
            {
                PlaceGalleryAccessPoint();
                return;
            }
            AccessPoint hit = ShownHit(e);
            if (hit == null) return;
            if (dragModeCheckBox.Checked)
                StartDrag(hit);
            else if (editModeCheckBox.Checked)
                EditAccessPoint(hit);
            else if (deleteModeCheckBox.Checked)
                RemoveAccessPoint(hit);
            else if (highlightModeCheckBox.Checked)
            {
                // As the planner pane's selection: one access point at a time, a second click clears it.
                bool on = !hit.Highlighted;
                foreach (AccessPoint ap in ap_drawing.Objects)
                    ap.Highlighted = false;
                hit.Highlighted = on;
                plannerPane.RefreshUI(ap_drawing, on ? ap_drawing.Objects.IndexOf(hit) : -1);
                displayPannel.Invalidate();
            }
        }

        // Left: a dragged access point is dropped. Right: the ruler and drawing menu.
        void placeAPHandlerMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                planContextMenu.ShowContextMenu(displayPannel, new Point(e.X, e.Y));
                return;
            }
            DropAccessPoint();
        }

        // One mode at a time: checking a box clears the others.
        void SelectMode(RibbonCheckBox box)
        {
            if (!box.Checked) return;
            foreach (RibbonCheckBox b in new RibbonCheckBox[] { dragModeCheckBox, editModeCheckBox, addModeCheckBox, deleteModeCheckBox, highlightModeCheckBox })
                if (b != box) b.Checked = false;
            statusLabel.Text = box.Text + " mode";
        }

        void OnDragModeChanged(object sender, EventArgs e) { SelectMode(dragModeCheckBox); }
        void OnEditModeChanged(object sender, EventArgs e) { SelectMode(editModeCheckBox); }
        void OnAddModeChanged(object sender, EventArgs e) { SelectMode(addModeCheckBox); }
        void OnDeleteModeChanged(object sender, EventArgs e) { SelectMode(deleteModeCheckBox); }
        void OnHighlightModeChanged(object sender, EventArgs e) { SelectMode(highlightModeCheckBox); }

        // The chosen item; null for "All" (item 0) or none.
        static string FilterText(RibbonComboBox c)
        {
            return c.SelectedIndex > 0 ? c.Items[c.SelectedIndex].Text : null;
        }

        // The controller reporting the access point's synced device, or null.
        ZalnoFenDS.zalnofensRow ControllerOf(AccessPoint ap)
        {
            if (!ap.sync2zalnofen) return null;
            return (from c in zalnoFenDB.zalnofens
                    join d in zalnoFenDB.wtp_devices on c.fgt_id equals d.fgt_id
                    where d.wtp_id == ap.sync_wtp_id
                    select c).FirstOrDefault();
        }

        // The model's code, its last word: "FAP-221C" and "GaldaviaAP 221C" are both 221C.
        static string ModelCode(string name)
        {
            return name.Substring(name.LastIndexOfAny(new char[] { '-', ' ' }) + 1);
        }

        // On the results tab only the access points of the chosen controller, controller user and model are shown.
        bool ShownByFilters(AccessPoint ap)
        {
            if (!surveyResultsTab.Selected) return true;
            string fgt = FilterText(zalnoFenFilterComboBox), admin = FilterText(adminComboBox), model = FilterText(modelFilterComboBox);
            if (model != null && !hardwareData.devices.Any(d => d.device_id == ap.device_id && string.Equals(ModelCode(d.name), ModelCode(model), StringComparison.OrdinalIgnoreCase)))
                return false;
            if (fgt == null && admin == null) return true;
            ZalnoFenDS.zalnofensRow c = ControllerOf(ap);
            return c != null && (fgt == null || c.name == fgt) && (admin == null || c.user == admin);
        }

        void OnDeviceFilterChanged()
        {
            APLayer.Shown = ShownByFilters;
            displayPannel.Invalidate();
        }

        void OnZalnoFenFilterChanged(object sender, EventArgs e) { OnDeviceFilterChanged(); }
        void OnAdminFilterChanged(object sender, EventArgs e) { OnDeviceFilterChanged(); }
        void OnModelFilterChanged(object sender, EventArgs e) { OnDeviceFilterChanged(); }

        // The chosen length ("1 meter", "5 feet") is zoomed to one major ruler division (50 px).
        void OnZoomUnitChanged(object sender, EventArgs e)
        {
            if (zoomUnitGallery.SelectedIndex < 0 || floorplan_drawing.dimension_ppm <= 0) return;
            string[] w = zoomUnitGallery.Items[zoomUnitGallery.SelectedIndex].Text.Split(' ');
            double length;
            if (w.Length < 2 || !double.TryParse(w[0], NumberStyles.Float, CultureInfo.InvariantCulture, out length) || length <= 0) return;
            if (w[1].StartsWith("f", StringComparison.OrdinalIgnoreCase))
                length *= 0.3048;
            float zoom = (float)Math.Max(0.5, Math.Min(5.0, 50.0 / (floorplan_drawing.dimension_ppm * length)));
            zoomTrackBar.Value = Math.Max(zoomTrackBar.Minimum, (int)Math.Round(zoom / 0.25));
            displayPannel.Zoom = zoom;
            zoomLabel.Text = (int)Math.Round(zoom * 100f) + "%";
        }

        void OnRulerMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
                rulerContextMenu.ShowContextMenu((Control)sender, new Point(e.X, e.Y));
        }

        void OnAlignRulerStartClick(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            dimensionDecorator.AlignRulerStart();
        }

        // The ruler is taken off the plan, as the released Center toggle does.
        void OnClearRulerClick(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            rulerToggle.Pressed = false;
            dimensionDecorator.ShowRuler(false);
            rulerToggle.Text = "Show Ruler";
        }

        void OnClearDrawingClick(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            OnClearFloorplanClick(sender, e);
        }
    }
}
