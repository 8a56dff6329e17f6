// Stand-in for C1.Win.C1Chart (an XY line chart of data series on a scaled Y axis with a legend).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Chart
{
    public enum SymbolShapeEnum { None }
    public enum SeriesDisplayEnum { Show, Hide }

    public class SymbolStyle
    {
        /// <summary>
        /// Shape is stored but OnPaint never reads it, so this stub draws no point symbols, unlike
        /// C1Chart, which marks the data points with the chosen symbol shape.
        /// </summary>
        public SymbolShapeEnum Shape { get; set; }
    }

    public class LineStyle
    {
        public int Thickness { get; set; }
        public Color Color { get; set; }
    }

    public class ChartDataSeries
    {
        private readonly Control chart;
        private SeriesDisplayEnum display;

        public string Label { get; set; }
        public SymbolStyle SymbolStyle { get; private set; }
        public LineStyle LineStyle { get; private set; }
        public List<PointF> PointData { get; private set; }

        internal ChartDataSeries(Control owner, Color color)
        {
            chart = owner;
            SymbolStyle = new SymbolStyle();
            LineStyle = new LineStyle();
            LineStyle.Thickness = 1;
            LineStyle.Color = color;
            PointData = new List<PointF>();
        }

        public SeriesDisplayEnum Display
        {
            get { return display; }
            set { display = value; chart.Invalidate(); }
        }
    }

    public class ChartDataSeriesCollection : List<ChartDataSeries>
    {
        private static readonly Color[] palette = { Color.Blue, Color.Red, Color.Green, Color.DarkOrange, Color.Purple, Color.Teal, Color.Brown, Color.Magenta };
        private readonly Control chart;

        internal ChartDataSeriesCollection(Control owner) { chart = owner; }

        public ChartDataSeries AddNewSeries()
        {
            ChartDataSeries s = new ChartDataSeries(chart, palette[Count % palette.Length]);
            Add(s);
            chart.Invalidate();
            return s;
        }

        public new void Clear()
        {
            base.Clear();
            chart.Invalidate();
        }
    }

    public class ChartData
    {
        public ChartDataSeriesCollection SeriesList { get; private set; }
        internal ChartData(Control owner) { SeriesList = new ChartDataSeriesCollection(owner); }
    }

    public class ChartGroup
    {
        public ChartData ChartData { get; private set; }
        internal ChartGroup(Control owner) { ChartData = new ChartData(owner); }
    }

    public class Axis
    {
        private readonly Control chart;
        internal double Min = double.NaN, Max = double.NaN;
        private double unitMajor, unitMinor;

        internal Axis(Control owner) { chart = owner; }

        public void SetMinMax(double min, double max)
        {
            Min = min; Max = max;
            chart.Invalidate();
        }

        public double UnitMajor { get { return unitMajor; } set { unitMajor = value; chart.Invalidate(); } }
        public double UnitMinor { get { return unitMinor; } set { unitMinor = value; chart.Invalidate(); } }
    }

    public class ChartArea
    {
        public Axis AxisY { get; private set; }
        internal ChartArea(Control owner) { AxisY = new Axis(owner); }
    }

    public class C1Chart : Control, ISupportInitialize
    {
        public List<ChartGroup> ChartGroups { get; private set; }
        public ChartArea ChartArea { get; private set; }
        /// <summary>
        /// PropBag is only stored in this stub, unlike C1Chart, where assigning it restores the
        /// chart settings saved in that string.
        /// </summary>
        public string PropBag { get; set; }

        public C1Chart()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw
                | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
            ChartGroups = new List<ChartGroup> { new ChartGroup(this) };
            ChartArea = new ChartArea(this);
        }

        public void BeginInit() { }
        public void EndInit() { }

        private static double Step(double range)
        {
            double s = Math.Pow(10, Math.Floor(Math.Log10(range / 5)));
            return range / s > 25 ? s * 5 : range / s > 10 ? s * 2 : s;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            List<ChartDataSeries> shown = new List<ChartDataSeries>();
            foreach (ChartGroup grp in ChartGroups)
                foreach (ChartDataSeries s in grp.ChartData.SeriesList)
                    if (s.Display == SeriesDisplayEnum.Show) shown.Add(s);
            double x0 = double.MaxValue, x1 = double.MinValue, y0 = double.MaxValue, y1 = double.MinValue;
            foreach (ChartDataSeries s in shown)
                foreach (PointF p in s.PointData)
                {
                    x0 = Math.Min(x0, p.X); x1 = Math.Max(x1, p.X);
                    y0 = Math.Min(y0, p.Y); y1 = Math.Max(y1, p.Y);
                }
            if (x0 > x1) { x0 = 0; x1 = 1; y0 = 0; y1 = 1; }
            if (x0 == x1) x1 = x0 + 1;
            Axis ay = ChartArea.AxisY;
            if (!double.IsNaN(ay.Min)) { y0 = ay.Min; y1 = ay.Max; }
            if (y0 == y1) y1 = y0 + 1;
            int legendH = 16 * ((shown.Count + 1) / 2) + 8;
            Rectangle plot = new Rectangle(45, 10, Math.Max(Width - 60, 10), Math.Max(Height - 40 - legendH, 10));
            Func<double, float> px = x => (float)(plot.Left + (x - x0) / (x1 - x0) * plot.Width);
            Func<double, float> py = y => (float)(plot.Bottom - (y - y0) / (y1 - y0) * plot.Height);
            using (Font f = new Font(FontFamily.GenericSansSerif, 7.5f))
            using (Pen grid = new Pen(Color.LightGray))
            {
                double major = ay.UnitMajor > 0 ? ay.UnitMajor : Step(y1 - y0);
                for (double y = Math.Ceiling(y0 / major) * major; y <= y1 + 1e-9; y += major)
                {
                    g.DrawLine(grid, plot.Left, py(y), plot.Right, py(y));
                    g.DrawString(y.ToString(), f, Brushes.Black, 2, py(y) - 6);
                }
                if (ay.UnitMinor > 0)
                    for (double y = Math.Ceiling(y0 / ay.UnitMinor) * ay.UnitMinor; y <= y1 + 1e-9; y += ay.UnitMinor)
                        g.DrawLine(Pens.Black, plot.Left - 4, py(y), plot.Left, py(y));
                double xs = Step(x1 - x0);
                for (double x = Math.Ceiling(x0 / xs) * xs; x <= x1 + 1e-9; x += xs)
                {
                    g.DrawLine(grid, px(x), plot.Top, px(x), plot.Bottom);
                    g.DrawString(x.ToString(), f, Brushes.Black, px(x) - 8, plot.Bottom + 3);
                }
                g.DrawRectangle(Pens.Black, plot);
                g.SetClip(plot);
                foreach (ChartDataSeries s in shown)
                {
                    if (s.PointData.Count < 2) continue;
                    PointF[] pts = new PointF[s.PointData.Count];
                    for (int i = 0; i < pts.Length; i++) pts[i] = new PointF(px(s.PointData[i].X), py(s.PointData[i].Y));
                    using (Pen pen = new Pen(s.LineStyle.Color, s.LineStyle.Thickness)) g.DrawLines(pen, pts);
                }
                g.ResetClip();
                for (int i = 0; i < shown.Count; i++)
                {
                    float lx = plot.Left + (i % 2) * plot.Width / 2f, ly = plot.Bottom + 22 + 16 * (i / 2);
                    using (SolidBrush b = new SolidBrush(shown[i].LineStyle.Color)) g.FillRectangle(b, lx, ly + 4, 14, 4);
                    g.DrawString(shown[i].Label, f, Brushes.Black, lx + 18, ly);
                }
            }
        }
    }
}
