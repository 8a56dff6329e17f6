using BrariVio.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BrariVio
{
	partial class LicenseInfoDlg
	{
		private IContainer components;

		private Label label1;
		private Label label9;
		private Label label8;
		private GroupBox gbImport;
		private Button tnImportLicFile;
		private TextBox textBox2;
		private Button bntBrowseFile;
		private Button button1;
		private Label label2;
		private PictureBox pictureBox1;
		private TextBox textBox3;
		private Label label3;
		private Button btnOk;
		private ListView lvConfig;
		private ColumnHeader colName;
		private ColumnHeader colValue;
		private Label label4;
		private Label label14;

		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if ( components != null )
					components.Dispose();
			}

			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager( typeof( LicenseInfoDlg ) );
			this.label1 = new Label();
			this.label9 = new Label();
			this.label8 = new Label();
			this.gbImport = new GroupBox();
			this.button1 = new Button();
			this.tnImportLicFile = new Button();
			this.textBox2 = new TextBox();
			this.bntBrowseFile = new Button();
			this.label2 = new Label();
			this.pictureBox1 = new PictureBox();
			this.textBox3 = new TextBox();
			this.label3 = new Label();
			this.btnOk = new Button();
			this.lvConfig = new ListView();
			this.colName = new ColumnHeader();
			this.colValue = new ColumnHeader();
			this.label4 = new Label();
			this.label14 = new Label();
			this.gbImport.SuspendLayout();
			( (ISupportInitialize) ( this.pictureBox1 ) ).BeginInit();
			this.SuspendLayout();
			//
			// label1
			//
			this.label1.AutoSize = true;
			this.label1.Location = new Point( 135 , 35 );
			this.label1.Name = "label1";
			this.label1.Size = new Size( 102 , 17 );
			this.label1.TabIndex = 1;
			this.label1.Text = "Product Version";
			//
			// label9
			//
			this.label9.AutoSize = true;
			this.label9.Location = new Point( 243 , 35 );
			this.label9.Name = "label9";
			this.label9.Size = new Size( 112 , 17 );
			this.label9.TabIndex = 2;
			this.label9.Text = "BrariVio Free";
			//
			// label8
			//
			this.label8.AutoSize = true;
			this.label8.Location = new Point( 6 , 39 );
			this.label8.Name = "label8";
			this.label8.Size = new Size( 126 , 17 );
			this.label8.TabIndex = 3;
			this.label8.Text = "License File Location";
			//
			// gbImport
			//
			this.gbImport.Controls.Add( this.button1 );
			this.gbImport.Controls.Add( this.textBox2 );
			this.gbImport.Controls.Add( this.label8 );
			this.gbImport.Location = new Point( 17 , 267 );
			this.gbImport.Margin = new Padding( 3 , 2 , 3 , 2 );
			this.gbImport.Name = "gbImport";
			this.gbImport.Padding = new Padding( 3 , 2 , 3 , 2 );
			this.gbImport.Size = new Size( 508 , 103 );
			this.gbImport.TabIndex = 4;
			this.gbImport.TabStop = false;
			this.gbImport.Text = "License Activation";
			//
			// button1
			//
			this.button1.Location = new Point( 361 , 58 );
			this.button1.Margin = new Padding( 3 , 2 , 3 , 2 );
			this.button1.Name = "button1";
			this.button1.Size = new Size( 99 , 26 );
			this.button1.TabIndex = 5;
			this.button1.Text = "Browse";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new EventHandler( this.bntBrowseFile_Click );
			//
			// tnImportLicFile
			//
			this.tnImportLicFile.Location = new Point( 298 , 375 );
			this.tnImportLicFile.Margin = new Padding( 3 , 2 , 3 , 2 );
			this.tnImportLicFile.Name = "tnImportLicFile";
			this.tnImportLicFile.Size = new Size( 100 , 28 );
			this.tnImportLicFile.TabIndex = 6;
			this.tnImportLicFile.Text = "Import";
			this.tnImportLicFile.UseVisualStyleBackColor = true;
			this.tnImportLicFile.Click += new EventHandler( this.tnImportLicFile_Click );
			//
			// textBox2
			//
			this.textBox2.Location = new Point( 9 , 58 );
			this.textBox2.Margin = new Padding( 3 , 2 , 3 , 2 );
			this.textBox2.Name = "textBox2";
			this.textBox2.Size = new Size( 345 , 22 );
			this.textBox2.TabIndex = 4;
			//
			// bntBrowseFile
			//
			this.bntBrowseFile.DialogResult = DialogResult.Cancel;
			this.bntBrowseFile.Location = new Point( 425 , 375 );
			this.bntBrowseFile.Margin = new Padding( 3 , 2 , 3 , 2 );
			this.bntBrowseFile.Name = "bntBrowseFile";
			this.bntBrowseFile.Size = new Size( 100 , 28 );
			this.bntBrowseFile.TabIndex = 7;
			this.bntBrowseFile.Text = "&Cancel";
			this.bntBrowseFile.UseVisualStyleBackColor = true;
			//
			// label2
			//
			this.label2.AutoSize = true;
			this.label2.ForeColor = Color.RoyalBlue;
			this.label2.Location = new Point( 14 , 420 );
			this.label2.Name = "label2";
			this.label2.Size = new Size( 226 , 17 );
			this.label2.TabIndex = 6;
			this.label2.Text = "www.garleto.com/service_support";
			//
			// pictureBox1
			//
			this.pictureBox1.Image = Resources.key;
			this.pictureBox1.Location = new Point( 13 , 25 );
			this.pictureBox1.Margin = new Padding( 4 );
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new Size( 115 , 98 );
			this.pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
			this.pictureBox1.TabIndex = 8;
			this.pictureBox1.TabStop = false;
			//
			// textBox3
			//
			this.textBox3.Location = new Point( 246 , 87 );
			this.textBox3.Name = "textBox3";
			this.textBox3.ReadOnly = true;
			this.textBox3.Size = new Size( 274 , 22 );
			this.textBox3.TabIndex = 9;
			//
			// label3
			//
			this.label3.AutoSize = true;
			this.label3.Location = new Point( 135 , 87 );
			this.label3.Name = "label3";
			this.label3.Size = new Size( 90 , 17 );
			this.label3.TabIndex = 10;
			this.label3.Text = "Hardware ID";
			//
			// button2
			//
			this.btnOk.Location = new Point( 17 , 375 );
			this.btnOk.Name = "button2";
			this.btnOk.Size = new Size( 75 , 28 );
			this.btnOk.TabIndex = 11;
			this.btnOk.Text = "Ok";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new EventHandler( this.btnOk_Click );
			//
			// lvConfig
			//
			this.lvConfig.Columns.AddRange( new ColumnHeader[] { this.colName , this.colValue } );
			this.lvConfig.Location = new Point( 17 , 130 );
			this.lvConfig.Name = "lvConfig";
			this.lvConfig.Size = new Size( 508 , 105 );
			this.lvConfig.TabIndex = 12;
			this.lvConfig.UseCompatibleStateImageBehavior = false;
			this.lvConfig.View = View.Details;
			//
			// columnHeader1
			//
			this.colName.Text = "Name";
			this.colName.Width = 253;
			//
			// columnHeader2
			//
			this.colValue.Text = "Value";
			this.colValue.Width = 250;
			//
			// label4
			//
			this.label4.AutoSize = true;
			this.label4.Location = new Point( 135 , 61 );
			this.label4.Name = "label4";
			this.label4.Size = new Size( 102 , 17 );
			this.label4.TabIndex = 13;
			this.label4.Text = "Serial Number";
			//
			// label14
			//
			this.label14.AutoSize = true;
			this.label14.Location = new Point( 243 , 61 );
			this.label14.Name = "label14";
			this.label14.Size = new Size( 35 , 17 );
			this.label14.TabIndex = 14;
			//
			// LicenseInfoDlg
			//
			this.AutoScaleDimensions = new SizeF( 8.0F , 16.0F );
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size( 553 , 443 );
			this.Controls.Add( this.label14 );
			this.Controls.Add( this.label4 );
			this.Controls.Add( this.lvConfig );
			this.Controls.Add( this.btnOk );
			this.Controls.Add( this.label3 );
			this.Controls.Add( this.textBox3 );
			this.Controls.Add( this.pictureBox1 );
			this.Controls.Add( this.bntBrowseFile );
			this.Controls.Add( this.label2 );
			this.Controls.Add( this.gbImport );
			this.Controls.Add( this.tnImportLicFile );
			this.Controls.Add( this.label9 );
			this.Controls.Add( this.label1 );
			this.Icon = ( (Icon) ( resources.GetObject( "$this.Icon" ) ) );
			this.Margin = new Padding( 3 , 2 , 3 , 2 );
			this.Name = "LicenseInfoDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "BrariVio Licensing - Free";
			this.Load += new EventHandler( this.LicenseInfoDlg_Load );
			this.gbImport.ResumeLayout( false );
			this.gbImport.PerformLayout();
			( (ISupportInitialize) ( this.pictureBox1 ) ).EndInit();
			this.ResumeLayout( false );
			this.PerformLayout();
		}
	}
}
