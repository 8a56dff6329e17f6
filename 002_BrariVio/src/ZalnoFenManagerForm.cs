/*
 * Edits the rows of a ZalnoFenDS supplied by the caller in a FlexGrid, masking column 5 both when
 * drawn and in its cell editor unless the show passwords box is checked. Load binds the grid to
 * Data with binding suspended, and OK resumes binding and accepts the changes as the dialog
 * closes.
 */
using C1.Win.C1FlexGrid;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BrariVio
{
	public class ZalnoFenManagerForm : Form
	{
		/// <summary>
		/// Must be set before the form loads; OK calls AcceptChanges on it, which fails if it is
		/// null.
		/// </summary>
		public RTHeatMap.ZalnoFenDS Data;
		/// <summary>
		/// False keeps column 5 masked.
		/// </summary>
		private bool passwd_view = false;
		public ZalnoFenManagerForm()
		{
			InitializeComponent();
		}
		private void ZalnoFenManagerForm_Load(object sender, EventArgs e)
		{
			fgBindingSource.SuspendBinding();
			fgBindingSource.DataSource = Data;
			c1FlexGrid.DrawMode = DrawModeEnum.OwnerDraw;
		}
		private void c1FlexGrid_SetupEditor(object sender, RowColEventArgs e)
		{
			var tb = this.c1FlexGrid.Editor as TextBox;
			if (tb != null)
			{
				if (!passwd_view && e.Col == 5)
				{
					tb.PasswordChar = '*';
				}
				else
				{
					// Clears any mask left on the editor from an earlier edit.
					tb.PasswordChar = '\0';
				}
			}
		}
		private void c1FlexGrid_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
		{
			if (passwd_view) return;
			// Skips row 0, the header, and leaves the last row unmasked; with 3 rows only row 1 is
			// masked.
			if (e.Col == 5 && (e.Row >= 1 && e.Row < c1FlexGrid.Rows-1))
			{
				// A fixed length, so the display does not show how long the value is.
				e.Text = new string('*', 10);
			}
		}
		private void cbxShowPasswords_CheckedChanged(object sender, EventArgs e)
		{
			this.passwd_view = cbxShowPasswords.Checked;
			// Repaint so OwnerDrawCell runs again with the new flag.
			this.c1FlexGrid.Invalidate();
		}
		private void btnOK_Click(object sender, EventArgs e)
		{
			fgBindingSource.ResumeBinding();
			Data.AcceptChanges();
		}
		#region Windows Form Designer generated code
		private C1.Win.C1FlexGrid.Classic.C1FlexGridClassic c1FlexGrid;

		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.BindingSource fgBindingSource;
		private RTHeatMap.ZalnoFenDS BindingFGDS;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.CheckBox cbxShowPasswords;

		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ZalnoFenManagerForm));
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.c1FlexGrid = new C1.Win.C1FlexGrid.Classic.C1FlexGridClassic();
			this.fgBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.BindingFGDS = new BrariVio.RTHeatMap.ZalnoFenDS();
			this.cbxShowPasswords = new System.Windows.Forms.CheckBox();
			this.btnOK = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.c1FlexGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.fgBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.BindingFGDS)).BeginInit();
			this.SuspendLayout();
			// 
			// splitContainer1
			// 
			this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.c1FlexGrid);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.cbxShowPasswords);
			this.splitContainer1.Panel2.Controls.Add(this.btnOK);
			this.splitContainer1.Size = new System.Drawing.Size(479, 172);
			this.splitContainer1.SplitterDistance = 142;
			this.splitContainer1.TabIndex = 0;
			// 
			// c1FlexGrid
			// 
			this.c1FlexGrid.AllowAddNew = true;
			this.c1FlexGrid.AllowDelete = true;
			this.c1FlexGrid.AutoGenerateColumns = false;
			this.c1FlexGrid.Cols = 7;
			this.c1FlexGrid.ColumnInfo = resources.GetString("c1FlexGrid.ColumnInfo");
			this.c1FlexGrid.DataSource = this.fgBindingSource;
			this.c1FlexGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.c1FlexGrid.Editable = C1.Win.C1FlexGrid.Classic.EditableSettings.flexEDKbdMouse;
			this.c1FlexGrid.ExtendLastCol = true;
			this.c1FlexGrid.GridColorFixed = System.Drawing.SystemColors.ControlDark;
			this.c1FlexGrid.Location = new System.Drawing.Point(0, 0);
			this.c1FlexGrid.Name = "c1FlexGrid";
			this.c1FlexGrid.NodeClosedPicture = null;
			this.c1FlexGrid.NodeOpenPicture = null;
			this.c1FlexGrid.OutlineCol = -1;
			this.c1FlexGrid.Rows = 1;
			this.c1FlexGrid.Size = new System.Drawing.Size(477, 140);
			this.c1FlexGrid.TabIndex = 0;
			this.c1FlexGrid.TreeColor = System.Drawing.Color.DarkGray;
			this.c1FlexGrid.SetupEditor += new C1.Win.C1FlexGrid.RowColEventHandler(this.c1FlexGrid_SetupEditor);
			this.c1FlexGrid.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.c1FlexGrid_OwnerDrawCell);
			// 
			// fgBindingSource
			// 
			this.fgBindingSource.DataMember = "ZalnoFens";
			this.fgBindingSource.DataSource = this.BindingFGDS;
			// 
			// BindingFGDS
			// 
			this.BindingFGDS.DataSetName = "ZalnoFenDataSet";
			this.BindingFGDS.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
			// 
			// cbxShowPasswords
			// 
			this.cbxShowPasswords.AutoSize = true;
			this.cbxShowPasswords.Dock = System.Windows.Forms.DockStyle.Left;
			this.cbxShowPasswords.Location = new System.Drawing.Point(0, 0);
			this.cbxShowPasswords.Name = "cbxShowPasswords";
			this.cbxShowPasswords.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
			this.cbxShowPasswords.Size = new System.Drawing.Size(107, 24);
			this.cbxShowPasswords.TabIndex = 1;
			this.cbxShowPasswords.Text = "Show passwords";
			this.cbxShowPasswords.UseVisualStyleBackColor = true;
			this.cbxShowPasswords.CheckedChanged += new System.EventHandler(this.cbxShowPasswords_CheckedChanged);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Dock = System.Windows.Forms.DockStyle.Right;
			this.btnOK.Location = new System.Drawing.Point(402, 0);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 24);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "&OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// ZalnoFenManagerForm
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(479, 172);
			this.Controls.Add(this.splitContainer1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ZalnoFenManagerForm";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "Edit ZalnoFens";
			this.Load += new System.EventHandler(this.ZalnoFenManagerForm_Load);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.c1FlexGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.fgBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.BindingFGDS)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
		#endregion
	}
}
