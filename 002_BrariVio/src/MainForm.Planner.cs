/*
 * Runs the planner view of the main form. Mouse events on the plan place, drag, edit and remove
 * access points and draw coverage zones, and ribbon commands switch the map type, threshold,
 * labels, background and clipboard. Access point changes go through AccessPointsChanged, which
 * queues the point on drawQueue, refreshes the planner pane, repaints the display and marks the
 * project changed. Settings and zone changes queue a DrawingObject named "settings" or "zones"
 * instead, while threshold and map type changes only set drawingReadyEvent. The mouse handlers
 * share isDrawing, currentObject and dragAccessPoint, so a drag or zone is ended by
 * DropAccessPoint or FinishZone before the next one starts.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Ribbon;
using BrariVio.Framework;

namespace BrariVio
{
    public partial class MainForm : C1RibbonForm
    {
        const string RbHelpMsgDefaultString = "";
        /// <summary>
        /// Starts empty; FillPolarMultipliers appends twelve items each time it runs, so a second
        /// call would list them twice.
        /// </summary>
        RibbonComboBox dropDown_polar_mult = new RibbonComboBox();

        /// <summary>
        /// Hands the access point to the propagation worker, which recomputes its coverage.
        /// </summary>
        public void UpdateCoverage(AccessPoint ap)
        {
            // Only queues the point; the map changes once the queue is taken up, not when this
            // returns.
            drawQueue.Enqueue(ap);
        }

        /// <summary>
        /// The propagation settings changed: the model and every coverage are rebuilt.
        /// </summary>
        void PropagationSettingsChanged()
        {
            // With no matrix nothing is queued, but the display is still repainted.
            if (matrix != null)
            {
                // A named DrawingObject stands for the whole change, so one entry is queued
                // instead of one per access point.
                drawQueue.Enqueue(new DrawingObject { name = "settings" });
            }
            displayPannel.Invalidate();
        }

        // Redraws the coverage after the live state was cleared.
        void RedrawAllCoverage()
        {
            // UpdateAllCoverage returns early when there is no matrix; the repaint below still
            // happens.
            UpdateAllCoverage();
            displayPannel.Invalidate();
        }

        // Hands every access point of the floor to the propagation worker.
        void UpdateAllCoverage()
        {
            if (matrix == null) return;
            // One queue entry per access point: with five points on the floor, five recomputations
            // are queued.
            foreach (AccessPoint ap in ap_drawing.Objects)
            {
                UpdateCoverage(ap);
            }
        }

        Bitmap ToolImage(byte[] picture)
        {
            // Null or empty picture bytes give no image rather than an exception.
            if (picture == null || picture.Length == 0) return null;
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream(picture))
            {
                return new Bitmap(ms);
            }
        }

        /// <summary>
        /// Set by a right click, which may leave it null; cut and delete act on it and then clear
        /// it.
        /// </summary>
        AccessPoint selectedAccessPoint;
        /// <summary>
        /// Always a private copy, never an object in the layer; paste clones it again, so repeated
        /// pastes give separate points.
        /// </summary>
        AccessPoint copiedAccessPoint;
        /// <summary>
        /// Plan coordinates of the last right click, where a paste puts the point.
        /// </summary>
        Point pastePoint;

        // Client point of the display to plan coordinates.
        Point ToPlan(int x, int y)
        {
            // AutoScrollPosition is negative when scrolled, so subtracting it adds the scroll
            // offset before undoing the zoom. Example: x 300, AutoScrollPosition.X -100, Zoom 2
            // gives (300 + 100) / 2 = 200; the cast truncates fractions.
            return new Point((int)((x - displayPannel.AutoScrollPosition.X) / displayPannel.Zoom), (int)((y - displayPannel.AutoScrollPosition.Y) / displayPannel.Zoom));
        }

        /// <summary>
        /// The floor whose ap_layer is the current ap_drawing; null when none matches, and callers
        /// then do nothing.
        /// </summary>
        ProjectFloor ActiveFloor()
        {
            foreach (ProjectFloor f in floorsDB)
                if (f.ap_layer == ap_drawing) return f;
            return null;
        }

        string NextAccessPointName()
        {
            // Starts at count + 1 and steps up past taken names. Example: AP1, AP2 and AP4 exist,
            // so the search starts at AP4, finds it taken and returns AP5.
            int n = ap_drawing.Objects.Count + 1;
            while (ap_drawing.Objects.Exists(a => a.name == "AP" + n)) n++;
            return "AP" + n;
        }

        /// <summary>
        /// Shared end step for every access point change: queue its coverage, refresh the pane,
        /// repaint and mark the project changed, in that order.
        /// </summary>
        void AccessPointsChanged(AccessPoint ap)
        {
            UpdateCoverage(ap);
            plannerPane.RefreshUI(ap_drawing);
            displayPannel.Invalidate();
            Session.Instance.ProjectChanged = true;
        }

        void RemoveAccessPoint(AccessPoint ap)
        {
            // The list is locked while it changes, as EditAccessPoint does when it replaces an
            // entry.
            lock (ap_drawing.Objects)
                ap_drawing.Objects.Remove(ap);
            // The point is passed on after it has left the layer.
            AccessPointsChanged(ap);
        }

        // Edits a copy; on OK the copy takes the access point's place in the layer.
        void EditAccessPoint(AccessPoint ap)
        {
            EditAccessPointForm form = new EditAccessPointForm();
            // The dialog works on a copy, so Cancel leaves the placed access point untouched.
            AccessPoint copy = new AccessPoint(ap);
            form.SetAccessPoint(copy, zalnoFenDB, ap_drawing);
            if (form.ShowDialog(this) != DialogResult.OK) return;
            copy.UpdateTextNames();
            lock (ap_drawing.Objects)
            {
                int i = ap_drawing.Objects.IndexOf(ap);
                // If the original has left the layer while the dialog was open, the edit is
                // dropped without any refresh.
                if (i < 0) return;
                ap_drawing.Objects[i] = copy;
            }
            RTDoUpdate();
            AccessPointsChanged(copy);
        }

        void AccessPointMouseMoveHandler(object sender, MouseEventArgs e)
        {
            displayPannel.update_cursor(e.X, e.Y);
            // The cursor read-out is skipped while a drag or zone is in progress or before a
            // matrix exists.
            if (!isDrawing && matrix != null)
                UpdateCursor(ToPlan(e.X, e.Y));
        }

        // Left: drag the access point under the mouse, or place a copy of the gallery's model.
        void AccessPointMouseDownHandler(object sender, MouseEventArgs e)
        {
            displayPannel.update_cursor(e.X, e.Y);
            // Only left clicks count, and only when there is a layer and a plan image.
            if (e.Button != MouseButtons.Left || ap_drawing == null || displayPannel.FloorplanImage == null) return;
            AccessPoint hit = displayPannel.GetAPHitObject(e.X, e.Y) as AccessPoint;
            // An access point under the mouse takes priority: clicking it drags it, clicking empty
            // plan places a new one.
            if (hit != null)
            {
                StartDrag(hit);
                return;
            }
            PlaceGalleryAccessPoint();
        }

        void StartDrag(AccessPoint hit)
        {
            dragAccessPoint = hit;
            currentObject = hit;
            // The start position is kept so DropAccessPoint can tell a real move from a plain
            // click.
            mouseDownPoint = hit.p;
            isDrawing = true;
        }

        // An access point of the gallery's model at the cursor.
        void PlaceGalleryAccessPoint()
        {
            // SelectedIndex is -1 with no selection and may exceed loadedItems, so both ends are
            // checked.
            if (deviceGallery.SelectedIndex < 0 || deviceGallery.SelectedIndex >= loadedItems.Count) return;
            // A copy of the gallery model is placed, so the gallery item itself is never put in
            // the layer.
            AccessPoint ap = new AccessPoint((AccessPoint)loadedItems[deviceGallery.SelectedIndex]);
            ap.name = NextAccessPointName();
            // Text names are rebuilt after the new name is set.
            ap.UpdateTextNames();
            displayPannel.AddAPObject(ap);
            AccessPointsChanged(ap);
        }

        // Left: a dragged access point is dropped and its coverage recomputed. Right: the menu.
        void AccessPointMouseUpHandler(object sender, MouseEventArgs e)
        {
            displayPannel.update_cursor(e.X, e.Y);
            if (e.Button == MouseButtons.Right)
            {
                // May be null when the click misses; the menu still opens if there is something to
                // paste.
                selectedAccessPoint = displayPannel.GetAPHitObject(e.X, e.Y) as AccessPoint;
                pastePoint = ToPlan(e.X, e.Y);
                if (selectedAccessPoint != null || copiedAccessPoint != null)
                    apContextMenu.ShowContextMenu(displayPannel, new Point(e.X, e.Y));
                return;
            }
            // Any button other than the right one ends a drag here.
            DropAccessPoint();
        }

        void DropAccessPoint()
        {
            // The dragged point is kept before the shared drag state is cleared.
            AccessPoint moved = dragAccessPoint;
            isDrawing = false;
            currentObject = null;
            dragAccessPoint = null;
            // A press and release at the same position is a click, not a move, so no coverage is
            // recomputed.
            if (moved != null && moved.p != mouseDownPoint)
                AccessPointsChanged(moved);
        }

        void AccessPointDoubleClickHandler(object sender, MouseEventArgs e)
        {
            // Drag state from the first click of the double click is cleared before the dialog
            // opens.
            isDrawing = false;
            currentObject = null;
            dragAccessPoint = null;
            AccessPoint hit = displayPannel.GetAPHitObject(e.X, e.Y) as AccessPoint;
            if (hit != null)
                EditAccessPoint(hit);
        }

        void ZoneMouseMoveHandler(object sender, MouseEventArgs e)
        {
            displayPannel.update_cursor(e.X, e.Y);
        }

        // Left: starts a zone of the type chosen in colorRangeComboBox, or adds a corner to it.
        void ZoneMouseDownHandler(object sender, MouseEventArgs e)
        {
            displayPannel.update_cursor(e.X, e.Y);
            if (e.Button != MouseButtons.Left || zone_drawing == null || displayPannel.FloorplanImage == null) return;
            // While a zone is being drawn, each further left click adds a corner to it.
            if (isDrawing && currentObject is CoverageZone)
            {
                displayPannel.AddObjectPoint(currentObject);
                return;
            }
            // Math.Max maps a SelectedIndex of -1 (nothing chosen) to the first zone type.
            CoverageZone zone = new CoverageZone((CoverageZone.CoverageType)Math.Max(0, colorRangeComboBox.SelectedIndex));
            displayPannel.AddZoneObject(zone);
            currentObject = zone;
            isDrawing = true;
        }

        // Right: ends the zone being drawn, or selects the zone under the mouse.
        void ZoneMouseUpHandler(object sender, MouseEventArgs e)
        {
            // Only the right button ends or selects zones.
            if (e.Button != MouseButtons.Right || zone_drawing == null) return;
            if (isDrawing)
            {
                FinishZone();
                return;
            }
            selectedCoverageZone = displayPannel.GetCoverageZoneHitObject(e.X, e.Y);
            statusLabel.Text = selectedCoverageZone == null ? "No zone selected" : "Zone selected: " + selectedCoverageZone.type;
        }

        void ZoneDoubleClickHandler(object sender, MouseEventArgs e)
        {
            FinishZone();
        }

        // The corner that followed the mouse and repeated clicks are dropped; under 3 corners no zone.
        void FinishZone()
        {
            CoverageZone zone = currentObject as CoverageZone;
            isDrawing = false;
            currentObject = null;
            if (zone == null) return;
            // Trailing corners equal to the one before them are removed. Example: A, B, C, C loses
            // the last C and keeps three corners.
            while (zone.num_points > 1 && zone.points[zone.num_points - 1].Equals(zone.points[zone.num_points - 2]))
                zone.points.RemoveAt(zone.num_points - 1);
            // A zone of fewer than three corners cannot enclose an area and is taken out of the
            // layer.
            if (zone.num_points < 3)
                zone_drawing.m_objects.Remove(zone);
            else
                selectedCoverageZone = zone;
            // The project is marked changed even when the zone was discarded.
            Session.Instance.ProjectChanged = true;
            refresh_zone_layer(null, null);
        }

        // The threshold combo holds dBm; cells below it are hidden (snr_floor is above -95 dBm).
        void refresh_threshold()
        {
            if (thresholdComboBox.SelectedIndex < 0) return;
            // The chosen text must be an integer, or Convert.ToInt32 throws; NOISE_FLOOR is
            // subtracted to turn it into the stored floor.
            PropagationMatrix.snr_floor = Convert.ToInt32(thresholdComboBox.Items[thresholdComboBox.SelectedIndex].Text) - PropagationMatrix.NOISE_FLOOR;
            // Only a redraw is signalled; no coverage is recomputed.
            drawingReadyEvent.Set();
        }

        // The polar plot multipliers x1..x12 of the spectrum template.
        void FillPolarMultipliers()
        {
            for (int i = 1; i <= 12; i++)
            {
                // Items read x1 to x12.
                dropDown_polar_mult.Items.Add(new RibbonButton("x" + i));
            }
        }
        void OnShowCoverageClick(object sender, EventArgs e)
        {
            OnPropagationToggled(sender, e);
        }

        void OnPropagationToggled(object sender, EventArgs e)
        {
            displayPannel.show_propagation_image = propagationButton.Pressed;
            displayPannel.Invalidate();
        }

        void OnShowQTipClick(object sender, EventArgs e)
        {
            toolTip.Active = showQTipToggle.Pressed;
        }

        void OnOpenMapFilesClick(object sender, EventArgs e)
        {
            // Opening map files is the same action as opening a project.
            OnOpenProjectClick(sender, e);
        }

        // A picture file becomes the active floor's plan; the matrix takes its size.
        void OnSetBackgroundClick(object sender, EventArgs e)
        {
            ProjectFloor floor = ActiveFloor();
            if (floor == null) return;
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Picture Files (JPEG, PNG, BMP)|*.jpg;*.jpeg;*.png;*.bmp";
            if (dlg.ShowDialog(this) != DialogResult.OK) return;
            try
            {
                // GDI+ keeps a file locked while a Bitmap made from it is alive, so a copy is
                // stored and the file bitmap disposed at once.
                using (Bitmap b = new Bitmap(dlg.FileName))
                    floor.fp_image = new Bitmap(b);
            }
            catch (Exception ex)
            {
                // On failure the floor keeps its previous image and the matrix is left as it was.
                MessageBox.Show(ex.Message, "Set Background", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            displayPannel.FloorplanImage = floor.fp_image;
            // The matrix is rebuilt because the new picture may have a different size.
            CreatePropagationMatrix();
            Session.Instance.ProjectChanged = true;
        }

        // The plan picture is replaced by a white one of the same size.
        void OnRemoveBackgroundClick(object sender, EventArgs e)
        {
            ProjectFloor floor = ActiveFloor();
            if (floor == null || floor.fp_image == null) return;
            // Same width and height, so coordinates and the matrix stay valid and no rebuild is
            // needed.
            Bitmap b = new Bitmap(floor.fp_image.Width, floor.fp_image.Height);
            using (Graphics g = Graphics.FromImage(b))
                g.Clear(Color.White);
            floor.fp_image = b;
            displayPannel.FloorplanImage = b;
            Session.Instance.ProjectChanged = true;
        }

        void OnShowLabelsClick(object sender, EventArgs e)
        {
            showTransmitterLabelCheckBox.Checked = !showTransmitterLabelCheckBox.Checked;
        }

        void OnRsrpToggleClick(object sender, EventArgs e)
        {
            OnRsrpSinrToggled(sender, e);
        }

        // RSRP: the map shows the signal; RxSINR: the data rate it carries.
        void OnRsrpSinrToggled(object sender, EventArgs e)
        {
            // RSRP and SINR are kept opposite; the data-rate toggle follows SINR and the heat map
            // toggle follows RSRP.
            sinrToggle.Pressed = !rsrpToggle.Pressed;
            showDataRateToggle.Pressed = sinrToggle.Pressed;
            showHeatMapToggle.Pressed = !sinrToggle.Pressed;
            // SetMapType reads showDataRateToggle, which was set just above.
            SetMapType();
        }

        void OnSinrToggleClick(object sender, EventArgs e)
        {
            // Setting RSRP opposite first makes OnRsrpSinrToggled restore SINR to the state the
            // click gave it.
            rsrpToggle.Pressed = !sinrToggle.Pressed;
            OnRsrpSinrToggled(sender, e);
        }

        // A new zone starts at the next click on the plan.
        void OnNewColorRangeClick(object sender, EventArgs e)
        {
            // Any zone in progress is ended first, so the next click starts a fresh one.
            FinishZone();
            selectedCoverageZone = null;
            statusLabel.Text = "Click on the plan to draw a " + colorRangeComboBox.Text + " zone; double click ends it";
        }

        // The selected zone takes the type chosen in colorRangeComboBox.
        void OnEditColorRangeClick(object sender, EventArgs e)
        {
            if (selectedCoverageZone == null || colorRangeComboBox.SelectedIndex < 0) return;
            // The combo index is cast straight to the enum, so the item order must match
            // CoverageType.
            selectedCoverageZone.type = (CoverageZone.CoverageType)colorRangeComboBox.SelectedIndex;
            selectedCoverageZone.name = selectedCoverageZone.type.ToString();
            Session.Instance.ProjectChanged = true;
            refresh_zone_layer(null, null);
        }

        void OnCellColorChanged(object sender, EventArgs e)
        {
            displayPannel.show_propagation_image = showCoverageCheckBox.Checked;
            displayPannel.Invalidate();
        }

        void SetLabelFlag(DrawingObject.DisplayItems flag, bool on)
        {
            // Only the given bits are set or cleared; the other display flags stay as they are.
            if (on)
                ap_drawing.show_items_flags |= flag;
            else
                ap_drawing.show_items_flags &= ~flag;
            displayPannel.Invalidate();
        }

        void OnTransmitterLabelChanged(object sender, EventArgs e)
        {
            // Name and device type are shown or hidden together.
            SetLabelFlag(DrawingObject.DisplayItems.OBJ_NAME | DrawingObject.DisplayItems.AP_DEVICE_TYPE, showTransmitterLabelCheckBox.Checked);
        }

        void OnPowerValueChanged(object sender, EventArgs e)
        {
            SetLabelFlag(DrawingObject.DisplayItems.RT_TX_POWER, showPowerValueCheckBox.Checked);
        }

        void OnResetHideValueClick(object sender, EventArgs e)
        {
            // Index 20 of the threshold list is the default; its value comes from the list order.
            thresholdComboBox.SelectedIndex = 20;
            refresh_threshold();
        }

        // The symbol chosen picks the model of the next placed access point, in gallery order.
        void SelectSymbol(RibbonToggleButton symbol, int model)
        {
            // Exactly one symbol toggle ends up pressed.
            foreach (RibbonToggleButton t in new RibbonToggleButton[] { femtoSymbolToggle, macroSymbolToggle, picoSymbolToggle, rrhSymbolToggle })
                t.Pressed = t == symbol;
            // If the gallery has fewer items, the selection is left as it was.
            if (model < deviceGallery.Items.Count)
                deviceGallery.SelectedIndex = model;
        }

        void OnFemtoSymbolClick(object sender, EventArgs e) { SelectSymbol(femtoSymbolToggle, 0); }
        void OnMacroSymbolClick(object sender, EventArgs e) { SelectSymbol(macroSymbolToggle, 1); }
        void OnPicoSymbolClick(object sender, EventArgs e) { SelectSymbol(picoSymbolToggle, 2); }
        void OnRrhSymbolClick(object sender, EventArgs e) { SelectSymbol(rrhSymbolToggle, 3); }

        // Fixed: SNR map and tooltip; Omni: data-rate map and tooltip (as UpdateCursor reads them).
        void SetMapType()
        {
            if (matrix == null) return;
            // The data-rate toggle picks DATARATE; otherwise the map shows SNR.
            matrix.propmap_type = showDataRateToggle.Pressed ? PropagationMatrix.PropMapDispaly.DATARATE : PropagationMatrix.PropMapDispaly.SNR;
            drawingReadyEvent.Set();
        }

        void OnSnrMapClick(object sender, EventArgs e) { SetMapType(); }
        void OnDataRateMapClick(object sender, EventArgs e) { SetMapType(); }

        // Omni (H plane pattern) or sector (E plane) antenna for the next placed access points.
        void OnSetDefaultAntennaClick(object sender, EventArgs e)
        {
            // Ends up reflecting the last item; with no loaded items it stays true and the label
            // reads Omni.
            bool omni = true;
            foreach (AccessPoint t in loadedItems)
            {
                // Every loaded model flips between horizontal and vertical.
                t.orientation = t.orientation == AccessPoint.Orientation.Horizontal ? AccessPoint.Orientation.Vertical : AccessPoint.Orientation.Horizontal;
                omni = t.orientation == AccessPoint.Orientation.Horizontal;
            }
            setDefaultAntennaButton.Description = omni ? "0 (Omni)" : "1 (Sector)";
        }

        void OnThresholdChanged(object sender, EventArgs e)
        {
            refresh_threshold();
        }

        void OnCutCommandClick(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            if (selectedAccessPoint == null) return;
            // The copy is taken before the point leaves the layer.
            copiedAccessPoint = new AccessPoint(selectedAccessPoint);
            RemoveAccessPoint(selectedAccessPoint);
            selectedAccessPoint = null;
        }

        void OnCopyCommandClick(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            if (selectedAccessPoint != null)
                copiedAccessPoint = new AccessPoint(selectedAccessPoint);
        }

        void OnPasteCommandClick(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            if (copiedAccessPoint == null || ap_drawing == null) return;
            // Each paste makes a new instance from the copy.
            AccessPoint ap = new AccessPoint(copiedAccessPoint);
            ap.p = pastePoint;
            ap.name = NextAccessPointName();
            // A copied point may carry its highlight, so it is cleared on the pasted one.
            ap.Highlighted = false;
            ap_drawing.AddObject(ap);
            AccessPointsChanged(ap);
        }

        void OnDeleteCommandClick(object sender, C1.Win.C1Command.ClickEventArgs e)
        {
            if (selectedAccessPoint == null) return;
            RemoveAccessPoint(selectedAccessPoint);
            selectedAccessPoint = null;
        }

        // Zones of every type are shown and the matrix rebuilds its cells from them.
        void refresh_zone_layer(object sender, EventArgs e)
        {
            // All three zone flags are only ever set here, never cleared.
            zone_drawing.show_items_flags |= DrawingObject.DisplayItems.CZ_NORMAL | DrawingObject.DisplayItems.CZ_LIMITED | DrawingObject.DisplayItems.CZ_EXCLUSION;
            if (matrix != null)
                drawQueue.Enqueue(new DrawingObject { name = "zones" });
            displayPannel.Invalidate();
        }
    }
}
