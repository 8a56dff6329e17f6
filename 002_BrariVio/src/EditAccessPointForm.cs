/*
 * Dialog that edits one AccessPoint. SetAccessPoint loads the device models and controller device
 * ids and copies the access point's values into the controls. Choosing a model refills the radio
 * list from the database. OnOkClick checks all inputs, lists every problem at once, and writes the
 * values back only when there are none, so Cancel leaves the access point unchanged. Combo indexes
 * and rows of the hardware tables must stay aligned, because OK maps selections back through those
 * indexes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BrariVio
{
    /// <summary>
    /// Edits one access point: name, model, radio, orientation, direction, tx power and its link to
    /// a controller's device. The access point is changed only on OK.
    /// </summary>
    public class EditAccessPointForm : Form
    {
        private AccessPoint ap;
        private APLayer apLayer;
        private readonly HardwareDataSet hardware = new HardwareDataSet();
        private readonly TextBox nameBox = new TextBox();
        private readonly ComboBox modelCombo = new ComboBox();
        private readonly ComboBox radioCombo = new ComboBox();
        private readonly ComboBox orientationCombo = new ComboBox();
        private readonly NumericUpDown directionBox = new NumericUpDown();
        private readonly NumericUpDown powerBox = new NumericUpDown();
        private readonly CheckBox syncCheck = new CheckBox();
        private readonly ComboBox wtpCombo = new ComboBox();
        private readonly Button okButton = new Button();
        private readonly Button cancelButton = new Button();

        public EditAccessPointForm()
        {
            Text = "Access Point";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(330, 290);
            // Labels and editors pair up by index, and row i sits at y=10+i*30. The check box row
            // gets an empty label, and the last row lands at y=220, above the buttons at 255.
            string[] labels = { "Name:", "Model:", "Radio:", "Orientation:", "Direction (°):", "Tx power (dBm):", "", "Controller device:" };
            Control[] edits = { nameBox, modelCombo, radioCombo, orientationCombo, directionBox, powerBox, syncCheck, wtpCombo };
            for (int i = 0; i < edits.Length; i++)
            {
                Label l = new Label();
                l.Text = labels[i];
                l.SetBounds(10, 13 + i * 30, 110, 20);
                edits[i].SetBounds(125, 10 + i * 30, 190, 22);
                Controls.Add(l);
                Controls.Add(edits[i]);
            }
            // These three combos accept only listed items. wtpCombo stays editable, so a
            // controller id can be typed in even when it is not listed.
            modelCombo.DropDownStyle = radioCombo.DropDownStyle = orientationCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            // The items are the enum names, so Enum.Parse in OnOkClick turns the selection back
            // into the value.
            orientationCombo.Items.AddRange(Enum.GetNames(typeof(AccessPoint.Orientation)));
            // The minimum stays at the default 0, giving a range of 0 to 359 degrees.
            directionBox.Maximum = 359;
            powerBox.Minimum = 1;
            powerBox.Maximum = 30;
            syncCheck.Text = "Synchronize with controller";
            syncCheck.CheckedChanged += delegate { wtpCombo.Enabled = syncCheck.Checked; };
            modelCombo.SelectedIndexChanged += delegate { FillRadios(); };
            okButton.Text = "OK";
            okButton.SetBounds(150, 255, 75, 25);
            okButton.Click += OnOkClick;
            cancelButton.Text = "Cancel";
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.SetBounds(240, 255, 75, 25);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        public void SetAccessPoint(AccessPoint ap, RTHeatMap.ZalnoFenDS zalnoFenDB, APLayer apLayer)
        {
            // ap must be set before a model is selected below, because selecting fires FillRadios,
            // which uses ap to preselect its radio.
            this.ap = ap;
            this.apLayer = apLayer;
            new HardwareDataSetTableAdapters.devicesTableAdapter().Fill(hardware.devices);
            modelCombo.Items.Clear();
            foreach (HardwareDataSet.devicesRow d in hardware.devices)
            {
                modelCombo.Items.Add(d.name);
                // If no row matches device_id, no model is selected and the radio list stays
                // empty.
                if (d.device_id == ap.device_id) modelCombo.SelectedIndex = modelCombo.Items.Count - 1;
            }
            wtpCombo.Items.Clear();
            if (zalnoFenDB != null)
                foreach (RTHeatMap.ZalnoFenDS.wtp_devicesRow w in zalnoFenDB.wtp_devices)
                    wtpCombo.Items.Add(w.wtp_id);
            nameBox.Text = ap.name;
            orientationCombo.SelectedItem = ap.orientation.ToString();
            // This maps any offset into 0..359: -90 gives (-90+360)%360 = 270, and 450 gives 90.
            directionBox.Value = ((ap.direction_offset % 360) + 360) % 360;
            // Out-of-range power is clamped to the box: 0 becomes 1, and 45 becomes 30.
            powerBox.Value = Math.Max(powerBox.Minimum, Math.Min(powerBox.Maximum, ap.tx_power));
            syncCheck.Checked = ap.sync2zalnofen;
            wtpCombo.Enabled = ap.sync2zalnofen;
            wtpCombo.Text = ap.sync_wtp_id;
        }

        // Radios of the chosen model, "Radio r @ f GHz", the access point's own one selected.
        private void FillRadios()
        {
            radioCombo.Items.Clear();
            // hardware.radio_tuners is refilled for the selected model, and each row adds one item
            // in order. This keeps radioCombo indexes equal to row indexes, which OnOkClick relies
            // on.
            if (modelCombo.SelectedIndex < 0) return;
            new HardwareDataSetTableAdapters.radio_tunersTableAdapter().FillByDevice(hardware.radio_tuners, hardware.devices[modelCombo.SelectedIndex].device_id);
            foreach (HardwareDataSet.radio_tunersRow r in hardware.radio_tuners)
            {
                // The stored frequency is divided by 1000 for display: 2412 shows as "Radio 1 @
                // 2.412 GHz".
                radioCombo.Items.Add("Radio " + r.radio + " @ " + (r.frequency / 1000.0) + " GHz");
                if (ap != null && r.radio == ap.radio_id && r.tuner_id == ap.tuner_id) radioCombo.SelectedIndex = radioCombo.Items.Count - 1;
            }
            // When the access point's own radio and tuner are not offered by this model, the first
            // radio is chosen.
            if (radioCombo.SelectedIndex < 0 && radioCombo.Items.Count > 0) radioCombo.SelectedIndex = 0;
        }

        private void OnOkClick(object sender, EventArgs e)
        {
            // The id is trimmed once here, so both the checks and the stored value use the same
            // text.
            string wtp = wtpCombo.Text.Trim();
            string error = "";
            if (nameBox.Text.Trim() == "")
                error += "The access point needs a name.\r\n";
            if (syncCheck.Checked && wtp.Length < 6)
                error += "The controller device id needs at least 6 characters.\r\n";
            // Any other synced access point already using this id is reported. An access point at
            // the same position as the edited one counts as the edited one and is skipped.
            if (syncCheck.Checked && apLayer != null)
                foreach (AccessPoint other in apLayer.get_ap_devices())
                    if (other.p != ap.p && other.sync2zalnofen && other.sync_wtp_id == wtp)
                        error += other.name + " is already linked to " + wtp + ".\r\n";
            if (error != "")
            {
                MessageBox.Show(this, error, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Returning without setting DialogResult keeps the dialog open with the entered
                // values.
                return;
            }
            ap.name = nameBox.Text.Trim();
            // The selected index maps back to the devices row loaded in SetAccessPoint.
            if (modelCombo.SelectedIndex >= 0)
                ap.device_id = hardware.devices[modelCombo.SelectedIndex].device_id;
            if (radioCombo.SelectedIndex >= 0)
            {
                ap.radio_id = hardware.radio_tuners[radioCombo.SelectedIndex].radio;
                ap.tuner_id = hardware.radio_tuners[radioCombo.SelectedIndex].tuner_id;
            }
            ap.orientation = (AccessPoint.Orientation)Enum.Parse(typeof(AccessPoint.Orientation), (string)orientationCombo.SelectedItem);
            ap.direction_offset = (int)directionBox.Value;
            ap.tx_power = (int)powerBox.Value;
            ap.sync2zalnofen = syncCheck.Checked;
            ap.sync_wtp_id = wtp;
            // Setting DialogResult closes the modal dialog and reports OK to the caller.
            DialogResult = DialogResult.OK;
        }
    }
}
