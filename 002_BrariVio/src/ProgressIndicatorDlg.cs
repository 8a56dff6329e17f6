/*
 * A borderless, half-transparent form centered on its parent hosts a ProgressIndicator. The
 * indicator starts when the form is shown and stops when StopProgress is called.
 */
using System;

namespace BrariVio
{
    using System.ComponentModel;

    using System.Windows.Forms;
    using System.Drawing;

    using C1.Win.C1Ribbon;

    public class ProgressIndicatorDlg : C1RibbonForm
    {
        private ProgressIndicator m_ProgressIndicator;

        public ProgressIndicatorDlg()
        {
            this.InitializeComponent();
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            m_ProgressIndicator = new ProgressIndicator();
            SuspendLayout();
            m_ProgressIndicator.Location = new Point(0, 0);
            m_ProgressIndicator.Margin = new Padding(2);
            m_ProgressIndicator.Name = "m_ProgressIndicator";
            m_ProgressIndicator.Percentage = 0F;
            m_ProgressIndicator.Size = new Size(162, 162);
            m_ProgressIndicator.TabIndex = 0;
            m_ProgressIndicator.Text = "progressIndicator1";
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackgroundImageLayout = ImageLayout.None;
            ClientSize = new Size(161, 160);
            Controls.Add(m_ProgressIndicator);
            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.None;
            Margin = new Padding(2);
            Name = "ProgressIndicatorDlg";
            Opacity = 0.5D;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Shown += new System.EventHandler(this.ProgressIndicatorDlg_Shown);
            ResumeLayout(false);
        }

        #endregion


        private void ProgressIndicatorDlg_Shown(object sender, EventArgs e)
        {
            m_ProgressIndicator.Start();
        }

        /// <summary>
        /// This only stops the indicator and does not close the form.
        /// </summary>
        public void StopProgress()
        {
            m_ProgressIndicator.Stop();
        }
    }
}
