/*
 * Builds a printable report for the floor being edited and shows it in a preview window. The
 * Create Report click finds the floor whose access-point layer is the one on screen and asks the
 * user which sections, ruler and bands to include. It then calls CreateFloorReport, which loads a
 * fresh set of report designs, draws the walls onto a copy of the floor image and passes the
 * layers, designs and choices to FloorReport. The order of the dialog's items, the selection array
 * and SetUserSelections' arguments must match, because they are matched only by index.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using C1.Win.C1Ribbon;
using C1.C1Report;
using C1.C1Preview;
using Inferno.Utilities;
using BrariVio.Reports;

namespace BrariVio
{
    public partial class MainForm : C1RibbonForm
    {
        // Design files in data/reports, in the order SetReportDesigns takes them.
        static readonly string[] reportDesignFiles = { "deployment_placement", "device_placement_detail", "device_inventory",
            "propagation_analysis", "auto_placement_zones", "summary", "site_survey" };

        void OnCreateReportClick(object sender, EventArgs e)
        {
            // Matching is by reference to ap_drawing. If several floors match, the last one wins,
            // and floor stays null if none does.
            ProjectFloor floor = null;
            foreach (ProjectFloor f in floorsDB)
            {
                if (f.ap_layer == ap_drawing)
                    floor = f;
            }
            // A floor needs a plan image before it can be reported, since CreateFloorReport copies
            // fp_image.
            if (floor == null || floor.fp_image == null)
            {
                MessageBox.Show(this, "Create or open a floor first.", "Create Report", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            string ssid;
            // The site survey item starts checked only when the floor's survey layer holds at
            // least one object. A null result means the user cancelled.
            bool[] sel = AskReportSelections(floor.survepath_layer.m_objects.Count > 0, out ssid);
            if (sel == null)
                return;

            C1Report report;
            // The finally block restores the cursor even when the catch returns early.
            Cursor = Cursors.WaitCursor;
            try
            {
                report = CreateFloorReport(floor, propagationConfigForm.gradientEditor, sel, ssid);
            }
            catch (Exception ex)
            {
                // The log gets the whole exception, while the user sees only its message, and no
                // preview opens.
                Logger.Log("ERROR: Create Report - " + ex);
                MessageBox.Show(this, "The report could not be created: " + ex.Message, "Create Report", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                Cursor = Cursors.Default;
            }

            ReportPreviewForm preview = new ReportPreviewForm();
            preview.Text = "Report - " + floor.name;
            preview.Document = report;
            // The preview is modeless and owned by this form, so the main window stays usable.
            preview.Show(this);
        }

        // Fresh designs: a report fills the ones it is given.
        internal static C1Report[] LoadReportDesigns()
        {
            // One C1Report is loaded per name, so designs[0] to designs[6] follow
            // reportDesignFiles' order. For example, "summary" loads from data/reports/summary.xml
            // under the application's base directory. Each call creates new instances, so one
            // report never reuses designs another report has filled.
            C1Report[] designs = new C1Report[reportDesignFiles.Length];
            for (int i = 0; i < designs.Length; i++)
            {
                designs[i] = new C1Report();
                designs[i].Load(Path.Combine(Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"), "reports"), reportDesignFiles[i] + ".xml"));
            }
            return designs;
        }

        // sel: the six sections, ruler, 2.4 GHz, 5 GHz, as SetUserSelections takes them.
        internal static C1Report CreateFloorReport(ProjectFloor floor, GradientTypeEditorUI gradient, bool[] sel, string ssid)
        {
            C1Report[] designs = LoadReportDesigns();
            // the plan as the display shows it: image and walls
            Bitmap plan = new Bitmap(floor.fp_image);
            using (Graphics g = Graphics.FromImage(plan))
                floor.fp_layer.Draw(g);
            FloorReport floorReport = new FloorReport();
            floorReport.SetData(floor.fp_layer, floor.ap_layer, floor.zone_layer, floor.survepath_layer, plan, floor.name, gradient);
            floorReport.SetReportDesigns(designs[0], designs[1], designs[2], designs[3], designs[4], designs[5], designs[6]);
            // sel must hold at least nine entries; a shorter array throws IndexOutOfRangeException
            // here.
            floorReport.SetUserSelections(sel[0], sel[1], sel[2], sel[3], sel[4], sel[5], sel[6], sel[7], sel[8], ssid);
            return floorReport.Do_Report();
        }

        // Returns null when cancelled.
        bool[] AskReportSelections(bool hasSurvey, out string ssid)
        {
            string[] items = { "Deployment placement", "Device placement detail", "Device inventory", "Propagation analysis",
                "Auto-placement zones", "Site survey", "Show ruler", "2.4 GHz", "5 GHz" };
            // The out parameter must be set before the cancel path returns, so a cancelled dialog
            // leaves ssid empty.
            ssid = "";
            using (Form dlg = new Form())
            {
                dlg.Text = "Create Report";
                dlg.FormBorderStyle = FormBorderStyle.FixedDialog;
                dlg.MinimizeBox = false;
                dlg.MaximizeBox = false;
                dlg.ShowInTaskbar = false;
                dlg.StartPosition = FormStartPosition.CenterParent;
                dlg.ClientSize = new Size(250, 265);
                CheckedListBox list = new CheckedListBox();
                list.CheckOnClick = true;
                list.Bounds = new Rectangle(10, 10, 230, 170);
                for (int i = 0; i < items.Length; i++)
                    list.Items.Add(items[i], i != 5 || hasSurvey);
                Label label = new Label();
                label.Text = "Survey SSID:";
                label.Bounds = new Rectangle(10, 193, 80, 20);
                TextBox ssidBox = new TextBox();
                ssidBox.Bounds = new Rectangle(90, 190, 150, 20);
                Button ok = new Button();
                ok.Text = "OK";
                ok.DialogResult = DialogResult.OK;
                ok.Bounds = new Rectangle(84, 228, 75, 25);
                Button cancel = new Button();
                cancel.Text = "Cancel";
                cancel.DialogResult = DialogResult.Cancel;
                cancel.Bounds = new Rectangle(165, 228, 75, 25);
                dlg.Controls.AddRange(new Control[] { list, label, ssidBox, ok, cancel });
                dlg.AcceptButton = ok;
                dlg.CancelButton = cancel;
                // Cancel, Esc through CancelButton and closing the window all give a result other
                // than OK, which returns null.
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return null;
                // sel[i] is the checked state of items[i], so the array keeps the items' order.
                bool[] sel = new bool[items.Length];
                for (int i = 0; i < items.Length; i++)
                    sel[i] = list.GetItemChecked(i);
                ssid = ssidBox.Text;
                return sel;
            }
        }
    }
}
