// Stand-in for Inferno.Utilities.GradientTypeEditorUI (a panel that holds and shows a gradient and its markers).
using System.Drawing;
using System.Windows.Forms;

namespace Inferno.Utilities
{
    public class GradientTypeEditorUI : UserControl
    {
        public GradientBuilder gradientBuilder = new GradientBuilder();

        public GradientTypeEditorUI()
        {
            DoubleBuffered = true;
            ResizeRedraw = true;
            gradientBuilder.Updated += delegate { Invalidate(); };
        }

        public Gradient Gradient
        {
            get { return gradientBuilder.Gradient; }
            set { gradientBuilder.Gradient = value; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle strip = new Rectangle(8, 8, Width - 16, Height - 30);
            if (strip.Width < 1 || strip.Height < 1) return;
            using (Bitmap b = gradientBuilder.GetGradientImage(strip)) e.Graphics.DrawImage(b, strip.Location);
            e.Graphics.DrawRectangle(Pens.Gray, strip);
            foreach (Marker m in gradientBuilder.Markers)
            {
                float x = strip.Left + m.Position * (strip.Width - 1);
                PointF[] tri = { new PointF(x, strip.Bottom + 2), new PointF(x - 6, strip.Bottom + 14), new PointF(x + 6, strip.Bottom + 14) };
                using (SolidBrush br = new SolidBrush(m.Color)) e.Graphics.FillPolygon(br, tri);
                e.Graphics.DrawPolygon(Pens.Black, tri);
            }
        }
    }
}
