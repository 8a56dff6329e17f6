/*
 * Draws a ring of twelve dots whose brightness rotates while a timer ticks, plus the whole-number
 * percentage in the centre once Percentage is above 0. Start and Stop switch the timer. Each tick
 * moves position one dot on and repaints. OnPaint works out every dot's alpha from how far that
 * dot trails position, and draws all dots dim while stopped.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace BrariVio
{
    /// <summary>
    /// Busy indicator: a ring of dots that turns while started; Percentage above 0 is written in
    /// the middle.
    /// </summary>
    public class ProgressIndicator : Control
    {
        private const int DotCount = 12;
        private readonly Timer timer;
        private int position;
        private float percentage;

        public ProgressIndicator()
        {
            // Double buffering with user painting avoids flicker from the repaint on every tick;
            // ResizeRedraw keeps the ring centred after a resize.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            timer = new Timer();
            timer.Interval = 80;
            timer.Tick += OnTick;
        }

        public float Percentage
        {
            get { return percentage; }
            set
            {
                // Clamped to 0–100: 150 becomes 100, and -5 becomes 0, which hides the text.
                percentage = Math.Max(0f, Math.Min(100f, value));
                Invalidate();
            }
        }

        public void Start()
        {
            timer.Start();
        }

        public void Stop()
        {
            timer.Stop();
            Invalidate();
        }

        private void OnTick(object sender, EventArgs e)
        {
            // Wraps after the last dot, so position stays in 0–11.
            position = (position + 1) % DotCount;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            float size = Math.Min(ClientSize.Width, ClientSize.Height);
            float cx = ClientSize.Width / 2f;
            float cy = ClientSize.Height / 2f;
            float radius = size * 0.38f;
            float dot = size * 0.1f;
            for (int i = 0; i < DotCount; i++)
            {
                // The -π/2 puts dot 0 at the top; because screen y points down, increasing angles
                // run clockwise.
                double angle = 2 * Math.PI * i / DotCount - Math.PI / 2;
                // Steps since the lit dot passed dot i. With position 3, dot 3 has age 0, dot 2
                // age 1 and dot 4 age 11; adding DotCount keeps the modulo non-negative.
                int age = (position - i + DotCount) % DotCount;
                // Age 0 gives alpha 255, and age 11 gives 255 - 2200/12 = 255 - 183 = 72 with
                // integer division. While stopped, every dot shares a dim 60.
                int alpha = timer.Enabled ? 255 - age * 200 / DotCount : 60;
                using (SolidBrush brush = new SolidBrush(Color.FromArgb(alpha, ForeColor)))
                {
                    g.FillEllipse(brush, cx + (float)Math.Cos(angle) * radius - dot / 2, cy + (float)Math.Sin(angle) * radius - dot / 2, dot, dot);
                }
            }
            if (percentage > 0)
                TextRenderer.DrawText(g, (int)percentage + "%", Font, ClientRectangle, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }

        protected override void Dispose(bool disposing)
        {
            // The timer is released only on managed disposal, together with the control.
            if (disposing)
                timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
