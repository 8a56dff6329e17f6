// Stands in for the ComponentOne preview component (C1.C1Preview): shows rendered report pages, saves and prints them.
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Report = C1.C1Report.C1Report;

namespace C1.C1Preview
{
    public class ReportPreviewForm : Form
    {
        Report document;
        FlowLayoutPanel pagePanel = new FlowLayoutPanel();
        ToolStripLabel pageLabel = new ToolStripLabel();

        public ReportPreviewForm()
        {
            Text = "Report Preview";
            Size = new Size(900, 800);
            pagePanel.Dock = DockStyle.Fill;
            pagePanel.AutoScroll = true;
            pagePanel.FlowDirection = FlowDirection.TopDown;
            pagePanel.WrapContents = false;
            pagePanel.BackColor = Color.DarkGray;
            ToolStrip bar = new ToolStrip();
            bar.Items.Add(new ToolStripButton("Save...", null, OnSaveClick));
            bar.Items.Add(new ToolStripButton("Print...", null, OnPrintClick));
            bar.Items.Add(pageLabel);
            Controls.Add(pagePanel);
            Controls.Add(bar);
        }

        // Setting the document renders it and shows its pages.
        public Report Document
        {
            get { return document; }
            set
            {
                document = value;
                foreach (Control c in pagePanel.Controls)
                    ((PictureBox)c).Image.Dispose();
                pagePanel.Controls.Clear();
                if (document == null)
                    return;
                document.Render();
                for (int i = 0; i < document.PageCount; i++)
                {
                    PictureBox pb = new PictureBox();
                    pb.SizeMode = PictureBoxSizeMode.AutoSize;
                    pb.Margin = new Padding(10);
                    pb.Image = document.GetPageImage(i, 96);
                    pagePanel.Controls.Add(pb);
                }
                pageLabel.Text = document.PageCount + " page(s)";
            }
        }

        // the page panel cannot take focus, so the form scrolls it
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            pagePanel.AutoScrollPosition = new Point(-pagePanel.AutoScrollPosition.X, -pagePanel.AutoScrollPosition.Y - e.Delta);
        }

        void OnSaveClick(object sender, EventArgs e)
        {
            if (document == null)
                return;
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = "PNG image (*.png)|*.png";
                dlg.DefaultExt = "png";
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    document.SavePages(dlg.FileName);
            }
        }

        void OnPrintClick(object sender, EventArgs e)
        {
            if (document == null || document.PageCount == 0)
                return;
            int next = 0;
            PrintDocument pd = new PrintDocument();
            pd.PrintPage += delegate(object s, PrintPageEventArgs pe)
            {
                using (Image img = document.GetPageImage(next, 200))
                    pe.Graphics.DrawImage(img, new Rectangle(0, 0, (int)Report.PageW, (int)Report.PageH));
                next++;
                pe.HasMorePages = next < document.PageCount;
            };
            using (PrintDialog dlg = new PrintDialog())
            {
                dlg.Document = pd;
                try
                {
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                        pd.Print();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, "Print");
                }
            }
        }
    }
}
