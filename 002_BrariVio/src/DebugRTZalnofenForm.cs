/*
 * Shows a single window-filling grid that, on load, binds to the "Throughput" member of
 * ZalnoFenData, so callers set ZalnoFenData before showing the form.
 */
#pragma warning disable
namespace BrariVio
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.ComponentModel;
    public class DebugRTZalnofenForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.DataGrid dg;
        /// <summary>
        /// The Load handler reads this only once, so later reassignment leaves the grid unchanged.
        /// </summary>
        public BrariVio.RTHeatMap.ZalnoFenDS ZalnoFenData;
        public DebugRTZalnofenForm()
        {
            InitializeComponent();
        }
        private void DebugRTZalnofenForm_Load(object sender, System.EventArgs e)
        {
            // The source is set before DataMember so the member name resolves against it.
            dg.DataSource = ZalnoFenData;
            dg.DataMember = "Throughput";
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            dg = new System.Windows.Forms.DataGrid();
            ((System.ComponentModel.ISupportInitialize)(dg)).BeginInit();
            this.SuspendLayout();
            dg.DataMember = "";
            dg.Dock = System.Windows.Forms.DockStyle.Fill;
            dg.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            dg.Location = new System.Drawing.Point(0, 0);
            dg.Name = "dg";
            dg.Size = new System.Drawing.Size(610, 262);
            dg.TabIndex = 0;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(610, 262);
            this.Controls.Add(dg);
            this.Name = "DebugRTZalnofenForm";
            this.Text = "Debug RT Zalnofens";
            Load += new System.EventHandler(this.DebugRTZalnofenForm_Load);
            ((System.ComponentModel.ISupportInitialize)(dg)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
