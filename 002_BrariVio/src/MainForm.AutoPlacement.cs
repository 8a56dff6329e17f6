/*
 * Runs automatic access point placement from the ribbon. It checks for a usable coverage zone and
 * asks for a profile. It reads that profile's sensitivity, power and overlap from the applications
 * table. It then gives AutoPlace2Form a copy of the gallery's selected access point with an
 * estimated coverage radius in plan pixels. On OK, every unpinned access point is removed and one
 * copy of the model is added at each planned point, with coverage recomputed for each removed and
 * each added device.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Ribbon;
using BrariVio.Framework;

namespace BrariVio
{
    public partial class MainForm : C1RibbonForm
    {
        /// <summary>
        /// Picks a profile, then plans the gallery's model over the coverage zones. On OK the
        /// unpinned access points are replaced by the planned ones; Cancel changes nothing.
        /// </summary>
        void OnTxAutoAssignmentClick(object sender, EventArgs e)
        {
            // matrix is needed for the radius estimate, and the index check keeps loadedItems from
            // being read out of range.
            if (matrix == null || deviceGallery.SelectedIndex < 0 || deviceGallery.SelectedIndex >= loadedItems.Count)
                return;
            bool hasZone = false;
            lock (zone_drawing.m_objects)
                foreach (object o in zone_drawing.m_objects)
                {
                    CoverageZone z = o as CoverageZone;
                    // A zone counts only when it has at least three points and is not an exclusion
                    // zone.
                    if (z != null && z.num_points >= 3 && z.type != CoverageZone.CoverageType.Exclusion)
                        hasZone = true;
                }
            if (!hasZone)
            {
                MessageBox.Show("Draw a normal or limited coverage zone first.", "Tx Auto Assignment", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            string profile;
            using (AutoPlannerConfigForm config = new AutoPlannerConfigForm())
            {
                if (config.ShowDialog(this) == DialogResult.Cancel)
                    return;
                profile = config.ProfileName;
            }
            // The table is reloaded so that recently saved profiles are found. If several rows
            // share the name, the last one wins; an unknown name ends the command without a
            // message.
            applicationsAdapter.Fill(hardwareData.applications);
            HardwareDataSet.applicationsRow row = null;
            foreach (HardwareDataSet.applicationsRow r in hardwareData.applications)
                if (r.name == profile)
                    row = r;
            if (row == null)
                return;

            // The copy constructor keeps the gallery item itself unchanged while the profile's
            // power is applied.
            AccessPoint model = new AccessPoint((AccessPoint)loadedItems[deviceGallery.SelectedIndex]);
            model.tx_power = (int)row.power;
            model.UpdateTextNames();
            // Without a drawing scale, 10 pixels per metre is assumed.
            double ppm = floorplan_drawing.dimension_ppm > 0 ? floorplan_drawing.dimension_ppm : 10;
            ArrayList points;
            using (AutoPlace2Form form = new AutoPlace2Form())
            {
                form.matrix = matrix;
                form.ap = model;
                form.zoneLayer = zone_drawing;
                form.drawingLayer = floorplan_drawing;
                form.apLayer = ap_drawing;
                // The matrix radius is multiplied by ppm and truncated to whole plan pixels; for
                // example, 25 at 10 ppm gives 250.
                form.est_radius = (int)(ppm * matrix.GetCoverageRadius((int)PropagationMatrix.freq_to_calculate, row.sensitivity, model.tx_power, PropagationMatrix.power_loss_coefficient));
                form.overlap = row.overlap;
                form.signal_level = row.sensitivity;
                if (form.ShowDialog(this) != DialogResult.OK)
                    return;
                points = form.GetAutoPlannerResult();
            }

            // UpdateCoverage runs after each removal so the coverage is recomputed without that
            // device; pinned access points stay, and the planned ones are added alongside them.
            foreach (AccessPoint old in ap_drawing.get_ap_devices())
                if (!old.pinned)
                {
                    lock (ap_drawing.Objects)
                        ap_drawing.Objects.Remove(old);
                    UpdateCoverage(old);
                }
            foreach (Point p in points)
            {
                AccessPoint ap = new AccessPoint(model);
                ap.p = p;
                ap.name = NextAccessPointName();
                ap_drawing.AddObject(ap);
                UpdateCoverage(ap);
            }
            Session.Instance.ProjectChanged = true;
            plannerPane.RefreshUI(ap_drawing);
            displayPannel.Invalidate();
            SetStatusText("Auto placement: " + points.Count + " access points placed with profile " + profile);
        }
    }
}
