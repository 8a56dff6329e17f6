/*
 * Shows a license dialog and records the answer: Accept sets Accepted and writes a flag under the
 * current user's SOFTWARE registry key, while Decline clears Accepted. Each button's DialogResult
 * closes the form when it is shown modally. Set ProductEntry before showing the form, because it
 * names the registry subkey, and read Accepted afterwards.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using C1.Win.C1Input;

namespace BrariVio
{
    public class EulaForm : Form
    {
        #region Constructor
        /// <summary>
        /// Name of the registry value, stored as DWORD 1 on acceptance.
        /// </summary>
        const string RegKeyAcceptEULA = "EulaAccepted";
        public EulaForm()
        {
			InitializeComponent();
            // Closing the form any way other than Accept leaves this false.
            this.Accepted = false;
        }
        #endregion

        #region Properties

        private bool _Accepted;
        public bool Accepted
        {
            get { return _Accepted; }
            set { _Accepted = value; }
        }

        private string _ProductEntry;
        public string ProductEntry
        {
            get { return _ProductEntry; }
            set { _ProductEntry = value; }
        }
        #endregion

        #region Methods
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.linkLabel1.LinkVisited = true;
            System.Diagnostics.Process.Start("http://planner.example/terms-and-conditions/");
        }
        private void btnAccept_Click(object sender, EventArgs e)
        {
            this.Accepted = true;
            // This runs after Accepted is set because saveToRegistry writes only when Accepted is
            // true.
            saveToRegistry();
        }

        private void btnDecline_Click(object sender, EventArgs e)
        {
            this.Accepted = false;
        }

        /// <summary>
        /// Opens HKCU\SOFTWARE for writing and creates or opens the ProductEntry subkey. Any
        /// exception is swallowed, so Accepted stays true even if nothing was written.
        /// </summary>
        private void saveToRegistry()
        {
            try
            {
                Microsoft.Win32.RegistryKey HKCU = Microsoft.Win32.Registry.CurrentUser;
                Microsoft.Win32.RegistryKey key = HKCU.OpenSubKey("SOFTWARE", true);

                key = key.CreateSubKey(this.ProductEntry);

                if (this.Accepted == true)
                {
                    // Convert.ToInt32(true) gives 1. Declining writes nothing, so a value stored
                    // earlier stays in place.
                    key.SetValue(RegKeyAcceptEULA, Convert.ToInt32(this.Accepted), Microsoft.Win32.RegistryValueKind.DWord);
                }
            }
            catch
            {
            }
        }
        #endregion

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        private LinkLabel linkLabel1;
        private Label label1;
        private Button btnAccept;
        private Button btnDecline;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EulaForm));
            this.linkLabel1 = new LinkLabel();
            this.label1 = new Label();
            this.btnAccept = new Button();
            this.btnDecline = new Button();
            this.SuspendLayout();
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new Point(80, 39);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new Size(324, 17);
            this.linkLabel1.TabIndex = 0;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "Click here to read the terms and conditions";
            this.linkLabel1.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(61, 91);
            this.label1.Name = "label1";
            this.label1.Size = new Size(355, 17);
            this.label1.TabIndex = 1;
            this.label1.Text = "Please accept the terms and conditions to continue.";
            // 
            // btnAccept
            // 
            this.btnAccept.DialogResult = DialogResult.OK;
            this.btnAccept.Location = new Point(83, 193);
            this.btnAccept.Name = "btnAccept";
            this.btnAccept.Size = new Size(141, 38);
            this.btnAccept.TabIndex = 2;
            this.btnAccept.Text = "Accept";
            this.btnAccept.UseVisualStyleBackColor = true;
            this.btnAccept.Click += new EventHandler(this.btnAccept_Click);
            // 
            // btnDecline
            // 
            this.btnDecline.DialogResult = DialogResult.Cancel;
            this.btnDecline.Location = new Point(245, 192);
            this.btnDecline.Name = "btnDecline";
            this.btnDecline.Size = new Size(136, 40);
            this.btnDecline.TabIndex = 3;
            this.btnDecline.Text = "Decline";
            this.btnDecline.UseVisualStyleBackColor = true;
            this.btnDecline.Click += new EventHandler(this.btnDecline_Click);
            // 
            // EulaForm
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new Size(482, 255);
            this.Controls.Add(this.btnDecline);
            this.Controls.Add(this.btnAccept);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.linkLabel1);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "EulaForm";
            this.Text = "License Agreement";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
