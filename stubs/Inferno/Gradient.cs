// Stand-in for Inferno.Utilities gradients: Gradient, Marker and GradientBuilder (markers to colours and images).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Inferno.Utilities
{
    public class Marker
    {
        public float Position { get; set; }
        public Color Color { get; set; }

        public Marker(float position, Color color)
        {
            Position = position;
            Color = color;
        }
    }

    public class Gradient
    {
        public ColorBlend ColorBlend { get; set; }
        public LinearGradientMode GradientDirection { get; set; }

        public Gradient() : this(Color.Black, Color.White) { }

        public Gradient(Color start, Color end)
        {
            ColorBlend = new ColorBlend();
            ColorBlend.Colors = new Color[] { start, end };
            ColorBlend.Positions = new float[] { 0f, 1f };
            GradientDirection = LinearGradientMode.Horizontal;
        }
    }

    // The markers are the gradient's stops; UPDATE writes them back into Gradient.ColorBlend.
    public class GradientBuilder
    {
        private Gradient gradient;
        private readonly List<Marker> markers = new List<Marker>();

        internal event EventHandler Updated;

        public GradientBuilder() { Gradient = new Gradient(); }

        internal List<Marker> Markers { get { return markers; } }

        public Gradient Gradient
        {
            get { return gradient; }
            set
            {
                gradient = value;
                markers.Clear();
                for (int i = 0; i < value.ColorBlend.Colors.Length; i++)
                    markers.Add(new Marker(value.ColorBlend.Positions[i], value.ColorBlend.Colors[i]));
                UPDATE();
            }
        }

        public void AddMarker(Marker marker) { markers.Add(marker); }

        public void UPDATE()
        {
            markers.Sort((a, b) => a.Position.CompareTo(b.Position));
            ColorBlend cb = new ColorBlend(markers.Count);
            for (int i = 0; i < markers.Count; i++)
            {
                cb.Colors[i] = markers[i].Color;
                cb.Positions[i] = markers[i].Position;
            }
            gradient.ColorBlend = cb;
            if (Updated != null) Updated(this, EventArgs.Empty);
        }

        private static Color ColorAt(List<Marker> m, float t)
        {
            if (m.Count == 0) return Color.Empty;
            if (t <= m[0].Position) return m[0].Color;
            for (int i = 1; i < m.Count; i++)
                if (t <= m[i].Position)
                {
                    float span = m[i].Position - m[i - 1].Position;
                    float f = span > 0 ? (t - m[i - 1].Position) / span : 1f;
                    Color a = m[i - 1].Color, b = m[i].Color;
                    return Color.FromArgb((int)(a.A + (b.A - a.A) * f), (int)(a.R + (b.R - a.R) * f),
                        (int)(a.G + (b.G - a.G) * f), (int)(a.B + (b.B - a.B) * f));
                }
            return m[m.Count - 1].Color;
        }

        // The strip runs from the first marker to the last along Gradient.GradientDirection.
        public Bitmap GetGradientImage(Rectangle rect)
        {
            int w = Math.Max(rect.Width, 1), h = Math.Max(rect.Height, 1);
            Bitmap bmp = new Bitmap(w, h);
            LinearGradientMode dir = gradient.GradientDirection;
            List<Marker> m = new List<Marker>(markers);
            m.Sort((a, b) => a.Position.CompareTo(b.Position));
            for (int x = 0; x < w; x++)
                for (int y = 0; y < h; y++)
                {
                    float t;
                    if (dir == LinearGradientMode.Horizontal) t = w > 1 ? x / (float)(w - 1) : 0f;
                    else if (dir == LinearGradientMode.Vertical) t = h > 1 ? y / (float)(h - 1) : 0f;
                    else if (dir == LinearGradientMode.ForwardDiagonal) t = (x + y) / (float)Math.Max(w + h - 2, 1);
                    else t = (x + h - 1 - y) / (float)Math.Max(w + h - 2, 1);
                    bmp.SetPixel(x, y, ColorAt(m, t));
                }
            return bmp;
        }
    }
}
