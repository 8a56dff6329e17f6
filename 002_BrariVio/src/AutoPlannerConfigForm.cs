/*
 * Edits the access-point profiles stored in the applications table of HardwareDataSet. The list
 * box is bound through applicationsBindingSource to that table, so a list position doubles as a
 * row index. Selecting a profile copies its power, sensitivity, orientation and overlap into the
 * editors, and any later edit enables Apply, which writes the values back through the table
 * adapter. Add, Delete and Apply each reload the table and then restore a selection, because
 * reloading resets it. Built-in profiles are shown with editing disabled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BrariVio
{
	public class AutoPlannerConfigForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button applyButton;
		private System.Windows.Forms.Button closeButton;
		private System.Windows.Forms.GroupBox apCharacteristicsGroupBox;
		private System.Windows.Forms.GroupBox orientationGroupBox;
		private System.Windows.Forms.RadioButton verticalRadioButton;
		private System.Windows.Forms.RadioButton lateralRadioButton;
		private System.Windows.Forms.Label sensitivityLabel;
		private System.Windows.Forms.Label powerLabel;
		private System.Windows.Forms.ComboBox sensitivityComboBox;
		private System.Windows.Forms.ComboBox powerComboBox;
		private System.Windows.Forms.ListBox profileListBox;
		private System.Windows.Forms.Button deleteButton;
		private System.Windows.Forms.Button addButton;
		private System.Windows.Forms.GroupBox overlapGroupBox;
		private System.Windows.Forms.Label maxOverlapLabel;
		private System.Windows.Forms.Label minOverlapLabel;
		private System.Windows.Forms.TrackBar overlapTrackBar;
		private BrariVio.HardwareDataSetTableAdapters.applicationsTableAdapter applicationsTableAdapter;
		private HardwareDataSet hardwareDataSet;
		private System.Windows.Forms.BindingSource applicationsBindingSource;
		
		public AutoPlannerConfigForm()
		{
			InitializeComponent();
		}
		
		/// <summary>
		/// Text of the selected list entry, which displays the name column.
		/// </summary>
		public string ProfileName
		{
			get { return profileListBox.Text; }
		}
		
		private void SetEditingEnabled(bool enabled)
		{
			apCharacteristicsGroupBox.Enabled = enabled;
			orientationGroupBox.Enabled = enabled;
			overlapGroupBox.Enabled = enabled;
			deleteButton.Enabled = enabled;
		}
		
		private void LoadProfiles()
		{
			// Refills the table, which the adapter clears first, and selects the first profile; an
			// empty table leaves editing disabled instead.
			applicationsTableAdapter.Fill(hardwareDataSet.applications);
			if (profileListBox.Items.Count > 0)
				profileListBox.SelectedIndex = 0;
			else
				SetEditingEnabled(false);
		}
		
		private void ShowSelectedProfile()
		{
			if (profileListBox.SelectedIndex == -1)
				return;
			// Reads the row at the list index, which matches only while the list is bound to this
			// table in the same order.
			HardwareDataSet.applicationsRow row = (HardwareDataSet.applicationsRow)hardwareDataSet.applications.Rows[profileListBox.SelectedIndex];
			// A value missing from the fixed drop-down list gives -1, so the raw number is typed
			// into the editable text instead; power 15 shows as "15".
			powerComboBox.SelectedIndex = powerComboBox.Items.IndexOf(row.power.ToString());
			if (powerComboBox.SelectedIndex == -1)
				powerComboBox.Text = row.power.ToString();
			sensitivityComboBox.SelectedIndex = sensitivityComboBox.Items.IndexOf(row.sensitivity.ToString());
			if (sensitivityComboBox.SelectedIndex == -1)
				sensitivityComboBox.Text = row.sensitivity.ToString();
			if (row.orientation == StringTable.LookupTable.GetString(54970))
			{
				lateralRadioButton.Checked = true;
			}
			else
			{
				lateralRadioButton.Checked = false;
			}
			verticalRadioButton.Checked = !lateralRadioButton.Checked;
			// Overlap is stored as a fraction and shown in tenths: 1.0 becomes 10 and 1.5 becomes
			// 15. TrackBar.Value throws outside the bar's 0..20 range, so stored values above 2.0
			// would fail here.
			overlapTrackBar.Value = (int)(row.overlap * 10.0);
			// Filling the editors fired their change handlers, which enabled Apply; turning it off
			// marks the shown profile as unchanged.
			applyButton.Enabled = false;
			// Built-in profiles can be viewed but not edited or deleted.
			SetEditingEnabled(!row.builtin);
		}

		private void AutoPlannerConfigForm_Load(object sender, System.EventArgs e)
		{
			LoadProfiles();
			ShowSelectedProfile();
		}
		
		private void profileListBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (profileListBox.SelectedIndex != -1)
			{
				ShowSelectedProfile();
			}
		}
		
		private void addButton_Click(object sender, System.EventArgs e)
		{
			NewAutoPlannerConfigNameForm form = new NewAutoPlannerConfigNameForm();
			form.ShowDialog();
			if (form.DialogResult == System.Windows.Forms.DialogResult.OK)
			{
				try
				{
					// Starts the profile at sensitivity -70, power 12 and overlap 1.0, not
					// built-in; the argument order matches UpdateQuery below.
					applicationsTableAdapter.Insert(form.ProfileName, -70, 12.0, 1.0, StringTable.LookupTable.GetString(54976), false);
					LoadProfiles();
					// Relies on the reload listing the new row last.
					profileListBox.SelectedIndex = profileListBox.Items.Count - 1;
				}
				catch (System.Exception ex)
				{
					// A failed insert is logged to the console and reported in a message box, and
					// the list is not reloaded.
					System.Console.WriteLine(StringTable.LookupTable.GetString(54982) + ex.Message);
					System.Windows.Forms.MessageBox.Show(StringTable.LookupTable.GetString(55028), StringTable.LookupTable.GetString(55132), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
				}
			}
			form.Dispose();
		}

		private void deleteButton_Click(object sender, System.EventArgs e)
		{
			string name = profileListBox.Text;
			int index = profileListBox.SelectedIndex;
			
			applicationsTableAdapter.Delete(name);
			LoadProfiles();
			// Deleting the last of three (index 2) leaves two rows, so the index equals the count
			// and steps back to 1; deleting the only row gives -1, leaving nothing selected.
			if (index == profileListBox.Items.Count)
				index--;
			profileListBox.SelectedIndex = index;
		}
		
		private void powerComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			applyButton.Enabled = true;
		}
		
		private void sensitivityComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			applyButton.Enabled = true;
		}
		
		private void lateralRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			applyButton.Enabled = true;
		}

		private void overlapTrackBar_ValueChanged(object sender, System.EventArgs e)
		{
			applyButton.Enabled = true;
		}
		
		private void applyButton_Click(object sender, System.EventArgs e)
		{
			string orientation;
			
			if (lateralRadioButton.Checked)
			{
				orientation = StringTable.LookupTable.GetString(55170);
			}
			else
			{
				orientation = StringTable.LookupTable.GetString(55176);
			}
			
			double overlap = overlapTrackBar.Value / 10.0;
			
			double sensitivity, power;
			// Both combo boxes accept typed text, so the values are parsed; if either fails, the
			// editors are reset from the stored row and nothing is saved.
			if (!double.TryParse(sensitivityComboBox.Text, out sensitivity) || !double.TryParse(powerComboBox.Text, out power))
			{
				ShowSelectedProfile();
				return;
			}
			// The name goes in both as the new value and as the key that finds the row, so the
			// profile keeps its name.
			applicationsTableAdapter.UpdateQuery(profileListBox.Text, sensitivity, power, overlap, orientation, false, profileListBox.Text);

			int index = profileListBox.SelectedIndex;
			// LoadProfiles reselects the first entry, so the earlier index is put back.
			LoadProfiles();
			profileListBox.SelectedIndex = index;
			applyButton.Enabled = false;
		}
		
		#region Windows Form Designer generated code
		
		
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// The overlap group is hidden, so Apply writes back the stored overlap unchanged; Close
		/// returns DialogResult.Abort.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutoPlannerConfigForm));
			this.orientationGroupBox = new System.Windows.Forms.GroupBox();
			this.verticalRadioButton = new System.Windows.Forms.RadioButton();
			this.lateralRadioButton = new System.Windows.Forms.RadioButton();
			this.applyButton = new System.Windows.Forms.Button();
			this.closeButton = new System.Windows.Forms.Button();
			this.apCharacteristicsGroupBox = new System.Windows.Forms.GroupBox();
			this.sensitivityLabel = new System.Windows.Forms.Label();
			this.powerLabel = new System.Windows.Forms.Label();
			this.sensitivityComboBox = new System.Windows.Forms.ComboBox();
			this.powerComboBox = new System.Windows.Forms.ComboBox();
			this.profileListBox = new System.Windows.Forms.ListBox();
			this.applicationsBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.hardwareDataSet = new BrariVio.HardwareDataSet();
			this.deleteButton = new System.Windows.Forms.Button();
			this.addButton = new System.Windows.Forms.Button();
			this.overlapGroupBox = new System.Windows.Forms.GroupBox();
			this.maxOverlapLabel = new System.Windows.Forms.Label();
			this.minOverlapLabel = new System.Windows.Forms.Label();
			this.overlapTrackBar = new System.Windows.Forms.TrackBar();
			this.applicationsTableAdapter = new BrariVio.HardwareDataSetTableAdapters.applicationsTableAdapter();
			this.orientationGroupBox.SuspendLayout();
			this.apCharacteristicsGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.applicationsBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.hardwareDataSet)).BeginInit();
			this.overlapGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.overlapTrackBar)).BeginInit();
			this.SuspendLayout();
			// 
			// orientationGroupBox
			// 
			this.orientationGroupBox.Controls.Add(this.verticalRadioButton);
			this.orientationGroupBox.Controls.Add(this.lateralRadioButton);
			this.orientationGroupBox.Location = new System.Drawing.Point(208, 134);
			this.orientationGroupBox.Name = "orientationGroupBox";
			this.orientationGroupBox.Size = new System.Drawing.Size(219, 99);
			this.orientationGroupBox.TabIndex = 17;
			this.orientationGroupBox.TabStop = false;
			this.orientationGroupBox.Text = "EIRP orientation";
			// 
			// verticalRadioButton
			// 
			this.verticalRadioButton.AutoSize = true;
			this.verticalRadioButton.Location = new System.Drawing.Point(22, 54);
			this.verticalRadioButton.Name = "verticalRadioButton";
			this.verticalRadioButton.Size = new System.Drawing.Size(72, 17);
			this.verticalRadioButton.TabIndex = 1;
			this.verticalRadioButton.TabStop = true;
			this.verticalRadioButton.Text = "Vertical";
			this.verticalRadioButton.UseVisualStyleBackColor = true;
			// 
			// lateralRadioButton
			// 
			this.lateralRadioButton.AutoSize = true;
			this.lateralRadioButton.Location = new System.Drawing.Point(22, 21);
			this.lateralRadioButton.Name = "lateralRadioButton";
			this.lateralRadioButton.Size = new System.Drawing.Size(60, 17);
			this.lateralRadioButton.TabIndex = 0;
			this.lateralRadioButton.TabStop = true;
			this.lateralRadioButton.Text = "Lateral";
			this.lateralRadioButton.UseVisualStyleBackColor = true;
			this.lateralRadioButton.CheckedChanged += new System.EventHandler(this.lateralRadioButton_CheckedChanged);
			// 
			// applyButton
			// 
			this.applyButton.Enabled = false;
			this.applyButton.Location = new System.Drawing.Point(271, 270);
			this.applyButton.Name = "applyButton";
			this.applyButton.Size = new System.Drawing.Size(75, 23);
			this.applyButton.TabIndex = 1;
			this.applyButton.Text = "Apply";
			this.applyButton.UseVisualStyleBackColor = true;
			this.applyButton.Click += new System.EventHandler(this.applyButton_Click);
			// 
			// closeButton
			// 
			this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Abort;
			this.closeButton.Location = new System.Drawing.Point(352, 270);
			this.closeButton.Name = "closeButton";
			this.closeButton.Size = new System.Drawing.Size(75, 23);
			this.closeButton.TabIndex = 2;
			this.closeButton.Text = "Close";
			this.closeButton.UseVisualStyleBackColor = true;
			// 
			// apCharacteristicsGroupBox
			// 
			this.apCharacteristicsGroupBox.Controls.Add(this.sensitivityLabel);
			this.apCharacteristicsGroupBox.Controls.Add(this.powerLabel);
			this.apCharacteristicsGroupBox.Controls.Add(this.sensitivityComboBox);
			this.apCharacteristicsGroupBox.Controls.Add(this.powerComboBox);
			this.apCharacteristicsGroupBox.Location = new System.Drawing.Point(208, 16);
			this.apCharacteristicsGroupBox.Name = "apCharacteristicsGroupBox";
			this.apCharacteristicsGroupBox.Size = new System.Drawing.Size(219, 99);
			this.apCharacteristicsGroupBox.TabIndex = 1;
			this.apCharacteristicsGroupBox.TabStop = false;
			this.apCharacteristicsGroupBox.Text = "AP characteristics";
			// 
			// sensitivityLabel
			// 
			this.sensitivityLabel.AutoSize = true;
			this.sensitivityLabel.Location = new System.Drawing.Point(10, 67);
			this.sensitivityLabel.Name = "sensitivityLabel";
			this.sensitivityLabel.Size = new System.Drawing.Size(130, 13);
			this.sensitivityLabel.TabIndex = 21;
			this.sensitivityLabel.Text = "Receiver Sensitivity (dBm)";
			// 
			// powerLabel
			// 
			this.powerLabel.AutoSize = true;
			this.powerLabel.Location = new System.Drawing.Point(10, 28);
			this.powerLabel.Name = "powerLabel";
			this.powerLabel.Size = new System.Drawing.Size(110, 13);
			this.powerLabel.TabIndex = 20;
			this.powerLabel.Text = "Max. Power EIRP (dBm)";
			// 
			// sensitivityComboBox
			// 
			this.sensitivityComboBox.DisplayMember = "sensitivity";
			this.sensitivityComboBox.FormattingEnabled = true;
			this.sensitivityComboBox.Items.AddRange(new object[] {
					"-95",
					"-94",
					"-93",
					"-92",
					"-91",
					"-90",
					"-89",
					"-88",
					"-87",
					"-86",
					"-85",
					"-84",
					"-83",
					"-82",
					"-81",
					"-80",
					"-79",
					"-78",
					"-77",
					"-76",
					"-75",
					"-74",
					"-73",
					"-72",
					"-71",
					"-70",
					"-69",
					"-68",
					"-67",
					"-66",
					"-65"});
			this.sensitivityComboBox.Location = new System.Drawing.Point(146, 64);
			this.sensitivityComboBox.Name = "sensitivityComboBox";
			this.sensitivityComboBox.Size = new System.Drawing.Size(48, 21);
			this.sensitivityComboBox.TabIndex = 19;
			this.sensitivityComboBox.ValueMember = "sensitivity";
			this.sensitivityComboBox.SelectedIndexChanged += new System.EventHandler(this.sensitivityComboBox_SelectedIndexChanged);
			// 
			// powerComboBox
			// 
			this.powerComboBox.DisplayMember = "power";
			this.powerComboBox.FormattingEnabled = true;
			this.powerComboBox.Items.AddRange(new object[] {
					"6",
					"8",
					"10",
					"12",
					"14",
					"16",
					"18",
					"20",
					"22",
					"24",
					"26",
					"28",
					"30"});
			this.powerComboBox.Location = new System.Drawing.Point(146, 25);
			this.powerComboBox.Name = "powerComboBox";
			this.powerComboBox.Size = new System.Drawing.Size(48, 21);
			this.powerComboBox.TabIndex = 18;
			this.powerComboBox.ValueMember = "power";
			this.powerComboBox.SelectedIndexChanged += new System.EventHandler(this.powerComboBox_SelectedIndexChanged);
			// 
			// profileListBox
			// 
			this.profileListBox.DataSource = this.applicationsBindingSource;
			this.profileListBox.DisplayMember = "name";
			this.profileListBox.FormattingEnabled = true;
			this.profileListBox.Location = new System.Drawing.Point(12, 16);
			this.profileListBox.Name = "profileListBox";
			this.profileListBox.Size = new System.Drawing.Size(161, 238);
			this.profileListBox.TabIndex = 18;
			this.profileListBox.SelectedIndexChanged += new System.EventHandler(this.profileListBox_SelectedIndexChanged);
			// 
			// applicationsBindingSource
			// 
			this.applicationsBindingSource.DataMember = "applications";
			this.applicationsBindingSource.DataSource = this.hardwareDataSet;
			// 
			// hardwareDataSet
			// 
			this.hardwareDataSet.DataSetName = "HardwareDataSet";
			this.hardwareDataSet.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
			// 
			// deleteButton
			// 
			this.deleteButton.Location = new System.Drawing.Point(98, 270);
			this.deleteButton.Name = "deleteButton";
			this.deleteButton.Size = new System.Drawing.Size(75, 23);
			this.deleteButton.TabIndex = 19;
			this.deleteButton.Text = "Delete";
			this.deleteButton.UseVisualStyleBackColor = true;
			this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
			// 
			// addButton
			// 
			this.addButton.Location = new System.Drawing.Point(12, 270);
			this.addButton.Name = "addButton";
			this.addButton.Size = new System.Drawing.Size(75, 23);
			this.addButton.TabIndex = 20;
			this.addButton.Text = "Add";
			this.addButton.UseVisualStyleBackColor = true;
			this.addButton.Click += new System.EventHandler(this.addButton_Click);
			// 
			// overlapGroupBox
			// 
			this.overlapGroupBox.Controls.Add(this.maxOverlapLabel);
			this.overlapGroupBox.Controls.Add(this.minOverlapLabel);
			this.overlapGroupBox.Controls.Add(this.overlapTrackBar);
			this.overlapGroupBox.Location = new System.Drawing.Point(433, 28);
			this.overlapGroupBox.Name = "overlapGroupBox";
			this.overlapGroupBox.Size = new System.Drawing.Size(219, 87);
			this.overlapGroupBox.TabIndex = 21;
			this.overlapGroupBox.TabStop = false;
			this.overlapGroupBox.Text = "AP Overlaping (10 % - 20 %)";
			this.overlapGroupBox.Visible = false;
			// 
			// maxOverlapLabel
			// 
			this.maxOverlapLabel.AutoSize = true;
			this.maxOverlapLabel.Location = new System.Drawing.Point(189, 60);
			this.maxOverlapLabel.Name = "maxOverlapLabel";
			this.maxOverlapLabel.Size = new System.Drawing.Size(24, 13);
			this.maxOverlapLabel.TabIndex = 2;
			this.maxOverlapLabel.Text = "20%";
			// 
			// minOverlapLabel
			// 
			this.minOverlapLabel.AutoSize = true;
			this.minOverlapLabel.Location = new System.Drawing.Point(6, 60);
			this.minOverlapLabel.Name = "minOverlapLabel";
			this.minOverlapLabel.Size = new System.Drawing.Size(27, 13);
			this.minOverlapLabel.TabIndex = 1;
			this.minOverlapLabel.Text = "10%";
			// 
			// overlapTrackBar
			// 
			this.overlapTrackBar.Location = new System.Drawing.Point(7, 26);
			this.overlapTrackBar.Maximum = 20;
			this.overlapTrackBar.Name = "overlapTrackBar";
			this.overlapTrackBar.Size = new System.Drawing.Size(206, 45);
			this.overlapTrackBar.TabIndex = 0;
			this.overlapTrackBar.Value = 10;
			this.overlapTrackBar.ValueChanged += new System.EventHandler(this.overlapTrackBar_ValueChanged);
			// 
			// applicationsTableAdapter
			// 
			this.applicationsTableAdapter.ClearBeforeFill = true;
			// 
			// AutoPlannerConfigForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(439, 302);
			this.Controls.Add(this.overlapGroupBox);
			this.Controls.Add(this.addButton);
			this.Controls.Add(this.deleteButton);
			this.Controls.Add(this.profileListBox);
			this.Controls.Add(this.orientationGroupBox);
			this.Controls.Add(this.apCharacteristicsGroupBox);
			this.Controls.Add(this.closeButton);
			this.Controls.Add(this.applyButton);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AutoPlannerConfigForm";
			this.Text = "AutoPlanner AP Profile Config";
			this.Load += new System.EventHandler(this.AutoPlannerConfigForm_Load);
			this.orientationGroupBox.ResumeLayout(false);
			this.orientationGroupBox.PerformLayout();
			this.apCharacteristicsGroupBox.ResumeLayout(false);
			this.apCharacteristicsGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.applicationsBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.hardwareDataSet)).EndInit();
			this.overlapGroupBox.ResumeLayout(false);
			this.overlapGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.overlapTrackBar)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
