/*
 * Runs an automatic access point placement in the background while this dialog shows progress. The
 * caller sets the public fields and opens the dialog. Load passes those fields to the AutoPlanner
 * and starts both the worker and a 250 ms timer that polls coverage into the progress bar. The
 * worker runs the planner steps in a fixed order and checks for cancellation after each one. When
 * it completes, DialogResult is set, which closes the dialog. GetAutoPlannerResult then returns
 * the chosen points.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows.Forms;
using System.Collections;
using System.Drawing.Drawing2D;
using AutoPlanning;

namespace BrariVio
{
    public class AutoPlace2Form : Form
    {
        /// <summary>
        /// Lets UpdateStatus call itself back on the UI thread through Invoke.
        /// </summary>
        private delegate void SetStatusDelegate(string message);

        public PropagationMatrix matrix;
        public AccessPoint ap;
        public DrawingLayer zoneLayer;
        public DrawingLayer drawingLayer;
        public APLayer apLayer;
        public int est_radius;
        public double overlap;
        public double signal_level;
        AutoPlanner autoplaner;

        private IContainer components;
        private Label lblTask;
        private Label lblSubTask;
        private ProgressBar progressBar1;
        private Button button1;
        private BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.Timer timer1;

        public AutoPlace2Form()
        {
            InitializeComponent(); 
            // Default overlap; the caller can override it before Load, where it is read.
            overlap = 1;
            autoplaner = new AutoPlanner();
        } 

        private void AutoPlaceForm_Load(object sender, EventArgs e)
        {
            autoplaner.Configure(matrix, ap, zoneLayer, drawingLayer, apLayer, est_radius, overlap, signal_level);            
            timer1.Enabled = true;
            backgroundWorker1.RunWorkerAsync();
        }

        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            UpdateStatus("Initializing APs...");
            autoplaner.ClearResults();
            // Checking after each step copies CancellationPending into e.Cancel, so
            // RunWorkerCompleted reports Cancelled.
            if (Stopped(e)) return;

            UpdateStatus("Distributing APs...");
            autoplaner.RenderCoverageMap();
            if (Stopped(e)) return;

            UpdateStatus("Dropping overlaps...");
            autoplaner.ApplyPinnedAccessPoints();
            if (Stopped(e)) return;

            UpdateStatus("Calculating Rruns...");
            autoplaner.PlaceAtCandidates();
            if (Stopped(e)) return;

            UpdateStatus("Finished!");
            autoplaner.PlanAllAccessPoints();
            Stopped(e);
        }

        private bool Stopped(DoWorkEventArgs e)
        {
            e.Cancel = backgroundWorker1.CancellationPending;
            return e.Cancel;
        }

        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled || e.Error != null)
            {
                // Setting DialogResult on a form shown modally closes it; a cancelled or failed
                // run yields Cancel.
                DialogResult = DialogResult.Cancel;
            }
            else
            {
                DialogResult = DialogResult.OK;
            }
            UpdateStatus("Done.");
        }

        private void UpdateStatus(string message)
        {
            if (this.InvokeRequired) {
                // Invoke blocks the worker until the label is updated on the UI thread.
                this.Invoke(new SetStatusDelegate(UpdateStatus), new object[] { message });
                return;
            }
            lblSubTask.Text = message;
        }

        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        public ArrayList GetAutoPlannerResult()
        {
            return autoplaner.GetChosenPoints();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // The button's DialogResult is Cancel, so clicking it also closes a modal dialog;
            // CancelAsync only requests a stop, which the worker sees at its next check.
            backgroundWorker1.CancelAsync();
            timer1.Enabled = false;
            timer1.Dispose();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // The progress bar keeps its default 0 to 100 range, and setting Value outside that
            // range throws.
            progressBar1.Value = autoplaner.GetCoveragePercent();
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
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AutoPlace2Form));
            this.lblTask = new Label();
            this.lblSubTask = new Label();
            this.progressBar1 = new ProgressBar();
            this.button1 = new Button();
            this.backgroundWorker1 = new BackgroundWorker();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // lblTask
            // 
            this.lblTask.AutoSize = true;
            this.lblTask.Location = new Point(12, 9);
            this.lblTask.Name = "lblTask";
            this.lblTask.Size = new Size(93, 13);
            this.lblTask.TabIndex = 36;
            this.lblTask.Text = "Auto placement:";
            // 
            // lblSubTask
            // 
            this.lblSubTask.AutoSize = true;
            this.lblSubTask.Location = new Point(12, 34);
            this.lblSubTask.Name = "lblSubTask";
            this.lblSubTask.Size = new Size(37, 13);
            this.lblSubTask.TabIndex = 35;
            this.lblSubTask.Text = "Status";
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new Point(12, 59);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new Size(339, 23);
            this.progressBar1.Step = 1;
            this.progressBar1.Style = ProgressBarStyle.Continuous;
            this.progressBar1.TabIndex = 34;
            // 
            // button1
            // 
            this.button1.DialogResult = DialogResult.Cancel;
            this.button1.Location = new Point(257, 91);
            this.button1.Name = "button1";
            this.button1.Size = new Size(94, 23);
            this.button1.TabIndex = 33;
            this.button1.Text = "Cancel";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerReportsProgress = true;
            this.backgroundWorker1.WorkerSupportsCancellation = true;
            this.backgroundWorker1.DoWork += new DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.ProgressChanged += new ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
            this.backgroundWorker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // timer1
            // 
            this.timer1.Enabled = false;
            this.timer1.Interval = 250;
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            // 
            // AutoPlace2Form
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(370, 131);
            this.Controls.Add(this.lblTask);
            this.Controls.Add(this.lblSubTask);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.button1);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.Name = "AutoPlace2Form";
            this.Text = "Auto Placement";
            this.Load += new EventHandler(this.AutoPlaceForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
