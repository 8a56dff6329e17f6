/*
 * Shows a modal name and e-mail dialog whose Register button stays disabled until both fields pass
 * a light check, which runs again on each keystroke in either box. Because the button's
 * DialogResult is OK, pressing Register shows the warning and then closes the dialog as OK, while
 * Registered keeps the false set in the constructor. Cancel or Esc closes the dialog as Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BrariVio
{
    /// <summary>
    /// Modal registration dialog. Registered reports the outcome to the caller.
    /// </summary>
    public class RegistrationForm : Form
    {
        #region Constructor
        public RegistrationForm()
        {
            InitializeComponent();
            this._Registered = false;
        }
        #endregion

        #region Properties

        private bool _Registered;
        public bool Registered
        {
            get { return _Registered; }
        }

        private string _ProductEntry;
        public string ProductEntry
        {
            get { return _ProductEntry; }
            set { _ProductEntry = value; }
        }
        #endregion

        #region Methods
        private void txt_TextChanged(object sender, EventArgs e)
        {
            string email = txtEmail.Text.Trim();
            int at = email.IndexOf('@');
            // Enabled only when the trimmed name is not empty and the trimmed e-mail has an '@'
            // that is neither first nor last. For example, "a@b" gives at 1, which is less than 2,
            // so the button is enabled. "a@" gives at 1, which is not less than 1, so it stays
            // disabled.
            btnRegister.Enabled = txtName.Text.Trim().Length > 0 && at > 0 && at < email.Length - 1;
        }

        /// <summary>
        /// Registering needs the maker's registration service, which this program cannot reach:
        /// Registered stays false and nothing is recorded.
        /// </summary>
        private void btnRegister_Click(object sender, EventArgs e)
        {
            MessageBox.Show("The registration service cannot be reached.", "Registration", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        #endregion

        #region Windows Form Designer generated code

        private Label label1;
        private Label lblName;
        private Label lblEmail;
        private TextBox txtName;
        private TextBox txtEmail;
        private Button btnRegister;
        private Button btnCancel;

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.lblName = new Label();
            this.lblEmail = new Label();
            this.txtName = new TextBox();
            this.txtEmail = new TextBox();
            this.btnRegister = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new Point(20, 20);
            this.label1.Name = "label1";
            this.label1.Text = "Please register your copy to continue.";
            this.lblName.AutoSize = true;
            this.lblName.Location = new Point(20, 60);
            this.lblName.Name = "lblName";
            this.lblName.Text = "Name:";
            this.txtName.Location = new Point(110, 57);
            this.txtName.Name = "txtName";
            this.txtName.Size = new Size(250, 22);
            this.txtName.TabIndex = 0;
            this.txtName.TextChanged += new EventHandler(this.txt_TextChanged);
            this.lblEmail.AutoSize = true;
            this.lblEmail.Location = new Point(20, 95);
            this.lblEmail.Name = "lblEmail";
            this.lblEmail.Text = "E-mail:";
            this.txtEmail.Location = new Point(110, 92);
            this.txtEmail.Name = "txtEmail";
            this.txtEmail.Size = new Size(250, 22);
            this.txtEmail.TabIndex = 1;
            this.txtEmail.TextChanged += new EventHandler(this.txt_TextChanged);
            this.btnRegister.DialogResult = DialogResult.OK;
            this.btnRegister.Enabled = false;
            this.btnRegister.Location = new Point(110, 140);
            this.btnRegister.Name = "btnRegister";
            this.btnRegister.Size = new Size(120, 32);
            this.btnRegister.TabIndex = 2;
            this.btnRegister.Text = "Register";
            this.btnRegister.Click += new EventHandler(this.btnRegister_Click);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(240, 140);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(120, 32);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.AcceptButton = this.btnRegister;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(390, 195);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblEmail);
            this.Controls.Add(this.txtEmail);
            this.Controls.Add(this.btnRegister);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RegistrationForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Registration";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
