/*
 * Asks the user for the name of a new auto-planner profile in a small modal-style dialog. Clicking
 * OK copies the text box into ProfileName and closes the form with DialogResult.OK. Cancel closes
 * it with DialogResult.Cancel and leaves ProfileName unchanged. Callers should read ProfileName
 * only after ShowDialog returns OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Input;

namespace BrariVio
{
    /// <summary>
    /// Prompts for a name when creating a new auto-planner profile.
    /// </summary>
    public class NewAutoPlannerConfigNameForm : Form
    {
        /// <summary>
        /// Stays null on a new form until OK is clicked. The text is copied as typed.
        /// </summary>
        public string ProfileName;

        public NewAutoPlannerConfigNameForm()
        {
            InitializeComponent();
        }

        #region Methods
        private void buttonOK_Click(object sender, EventArgs e)
        {
            ProfileName = _textBoxProfileName.Text;
        }
        #endregion

        #region Fields
        private IContainer _components;
        private System.Windows.Forms.Label _labelProfileName;
        private C1.Win.C1Input.C1TextBox _textBoxProfileName;
        private Button _buttonOK;
        private Button _buttonCancel;
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && _components != null)
                _components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(NewAutoPlannerConfigNameForm));
            _labelProfileName = new System.Windows.Forms.Label();
            _textBoxProfileName = new C1.Win.C1Input.C1TextBox();
            _buttonOK = new System.Windows.Forms.Button();
            _buttonCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(_textBoxProfileName)).BeginInit();
            SuspendLayout();
            // 
            // _labelProfileName
            // 
            _labelProfileName.AutoSize = true;
            _labelProfileName.Location = new System.Drawing.Point(13, 23);
            _labelProfileName.Name = "_labelProfileName";
            _labelProfileName.Size = new System.Drawing.Size(204, 13);
            _labelProfileName.TabIndex = 0;
            _labelProfileName.Text = "Configuration Profile Name:";
            // 
            // _textBoxProfileName
            // 
            _textBoxProfileName.Location = new System.Drawing.Point(16, 76);
            _textBoxProfileName.Name = "_textBoxProfileName";
            _textBoxProfileName.Size = new System.Drawing.Size(308, 20);
            _textBoxProfileName.TabIndex = 0;
            _textBoxProfileName.Tag = null;
            // 
            // _buttonOK
            // 
            _buttonOK.DialogResult = DialogResult.OK;
            _buttonOK.Location = new System.Drawing.Point(249, 13);
            _buttonOK.Name = "_buttonOK";
            _buttonOK.Size = new System.Drawing.Size(75, 23);
            _buttonOK.TabIndex = 0;
            _buttonOK.Text = "OK";
            _buttonOK.UseVisualStyleBackColor = true;
            _buttonOK.Click += buttonOK_Click;
            // 
            // _buttonCancel
            // 
            _buttonCancel.DialogResult = DialogResult.Cancel;
            _buttonCancel.Location = new System.Drawing.Point(249, 42);
            _buttonCancel.Name = "_buttonCancel";
            _buttonCancel.Size = new System.Drawing.Size(75, 23);
            _buttonCancel.TabIndex = 3;
            _buttonCancel.Text = "Cancel";
            _buttonCancel.UseVisualStyleBackColor = true;
            // 
            // NewAutoPlannerConfigNameForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(338, 108);
            Controls.Add(_buttonCancel);
            Controls.Add(_buttonOK);
            Controls.Add(_textBoxProfileName);
            Controls.Add(_labelProfileName);
            Icon = (System.Drawing.Icon)(resources.GetObject("$this.Icon"));
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "NewAutoPlannerConfigNameForm";
            SizeGripStyle = SizeGripStyle.Hide;
            Text = "New Auto Planner Profile";
            ((System.ComponentModel.ISupportInitialize)(_textBoxProfileName)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
