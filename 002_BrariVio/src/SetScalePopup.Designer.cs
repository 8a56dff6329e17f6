namespace BrariVio
{
	partial class SetScalePopup
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose( bool disposing )
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( SetScalePopup ) );
			this.cancelButton = new System.Windows.Forms.Button();
			this.doneButton = new System.Windows.Forms.Button();
			this.scaleBox = new C1.Win.C1Input.C1TextBox();
			this.comboBox1 = new System.Windows.Forms.ComboBox();
			((System.ComponentModel.ISupportInitialize)(this.scaleBox)).BeginInit();
			this.SuspendLayout();
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point( 164, 70 );
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size( 75, 23 );
			this.cancelButton.TabIndex = 0;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler( this.cancelButton_Click );
			// 
			// doneButton
			// 
			this.doneButton.Location = new System.Drawing.Point( 37, 70 );
			this.doneButton.Name = "doneButton";
			this.doneButton.Size = new System.Drawing.Size( 75, 23 );
			this.doneButton.TabIndex = 1;
			this.doneButton.Text = "Done";
			this.doneButton.UseVisualStyleBackColor = true;
			this.doneButton.Click += new System.EventHandler( this.doneButton_Click );
			// 
			// scaleBox
			// 
			this.scaleBox.AutoSize = false;
			this.scaleBox.CustomFormat = "0.00";
			this.scaleBox.DataType = typeof( double );
			this.scaleBox.DisplayFormat.CustomFormat = "0.00";
			this.scaleBox.DisplayFormat.Inherit = ((C1.Win.C1Input.FormatInfoInheritFlags)(((((C1.Win.C1Input.FormatInfoInheritFlags.CustomFormat | C1.Win.C1Input.FormatInfoInheritFlags.NullText) | C1.Win.C1Input.FormatInfoInheritFlags.EmptyAsNull) | C1.Win.C1Input.FormatInfoInheritFlags.TrimStart) | C1.Win.C1Input.FormatInfoInheritFlags.TrimEnd)));
			this.scaleBox.EditFormat.CustomFormat = "0.00";
			this.scaleBox.EditFormat.Inherit = ((C1.Win.C1Input.FormatInfoInheritFlags)(((((C1.Win.C1Input.FormatInfoInheritFlags.CustomFormat | C1.Win.C1Input.FormatInfoInheritFlags.NullText) | C1.Win.C1Input.FormatInfoInheritFlags.EmptyAsNull) | C1.Win.C1Input.FormatInfoInheritFlags.TrimStart) | C1.Win.C1Input.FormatInfoInheritFlags.TrimEnd)));
			this.scaleBox.FormatType = C1.Win.C1Input.FormatTypeEnum.CustomFormat;
			this.scaleBox.Location = new System.Drawing.Point( 12, 31 );
			this.scaleBox.Name = "scaleBox";
			this.scaleBox.Size = new System.Drawing.Size( 100, 21 );
			this.scaleBox.TabIndex = 3;
			this.scaleBox.Tag = null;
			// 
			// comboBox1
			// 
			this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox1.FormattingEnabled = true;
			this.comboBox1.Location = new System.Drawing.Point( 118, 31 );
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new System.Drawing.Size( 121, 21 );
			this.comboBox1.TabIndex = 4;
			// 
			// SetScalePopup
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size( 256, 116 );
			this.Controls.Add( this.comboBox1 );
			this.Controls.Add( this.scaleBox );
			this.Controls.Add( this.doneButton );
			this.Controls.Add( this.cancelButton );
			this.Icon = ((System.Drawing.Icon)(resources.GetObject( "$this.Icon" )));
			this.Name = "SetScalePopup";
			this.Text = "Set Scale";
			this.Load += new System.EventHandler( this.SetScalePopup_Load );
			((System.ComponentModel.ISupportInitialize)(this.scaleBox)).EndInit();
			this.ResumeLayout( false );
		}

		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button doneButton;
		public C1.Win.C1Input.C1TextBox scaleBox;
		private System.Windows.Forms.ComboBox comboBox1;
	}
}
