/*
 * Turns the walls, zones and access points of the layers into a per-cell signal map and images of
 * it. populateModel, or DoCoverage for one access point, first makes sure the grid exists
 * (BuildCells). Compute then fills one dBm array per enabled access point in apSignal, and Combine
 * keeps the strongest value per cell in best, which GetBlockSNR2 and BuildPropagationImage read.
 * The static fields act as settings shared by every instance and are read at compute time, so a
 * change shows only after a recompute. EdgeDetection works on any bitmap passed to it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using Inferno.Utilities;

namespace BrariVio
{
    /// <summary>
    /// Coverage engine. The plan is cut into square cells of pixilate_size pixels (Cell: walls and
    /// zone type). Each access point's signal (dBm) is kept per cell: the direct path by
    /// log-distance path loss plus the walls it crosses, reflected paths by rays launched every
    /// ray_angle_step degrees. The map shows the best access point per cell.
    /// </summary>
    public class PropagationMatrix
    {
        /// <summary>
        /// Chooses whether BuildPropagationImage colours cells by SNR band or by the HT data rate
        /// that band carries.
        /// </summary>
        public enum PropMapDispaly { SNR, DATARATE }

        public static double freq_to_calculate = 5500;          // MHz
        public static double power_loss_coefficient = 3.0;     // path loss exponent
        public static double snr_floor = 5;                     // dB, less shows nothing
        public static double snr_max = 45;                      // dB, top of the colour scale
        public static double ray_angle_step = 1.0;              // degrees
        public static int max_reflections = 1;
        public static int pixilate_size = 4;                    // pixels per cell
        public static bool pixilate_average = true;             // cell = mean (else max) of its corners
        public static int contour_range = 5;                    // dB per colour band
        public static double auto_fitness_target_level = -67;   // dBm
        public static double auto_fitness_thold = 95;           // percent
        /// <summary>dB per wall, indexed by Obstruction.material (rows of the materials table).</summary>
        public static double[] material_attenuation = new double[0];

        /// <summary>
        /// SNR is signal minus this floor, so a cell at -67 dBm has 28 dB.
        /// </summary>
        public const double NOISE_FLOOR = -95;      // dBm
        const double REFLECTION_LOSS = 6;    // dB per bounce
        const double DEFAULT_PPM = 10;       // pixels per metre while the plan has no scale
        /// <summary>
        /// Marks cells that no access point reaches. -999 - NOISE_FLOOR = -904 dB, which fails
        /// every snr_floor check.
        /// </summary>
        const float NONE = -999;
        /// <summary>
        /// Parallel tables: RATE_SNR[i] is the SNR that RATE_A[i] and RATE_HT[i] need. The
        /// thresholds ascend, so the last match in GetDataRate is the highest rate.
        /// </summary>
        static readonly int[] RATE_SNR = { 5, 6, 8, 11, 14, 18, 22, 24, 30, 33 };
        static readonly int[] RATE_A = { 6, 9, 12, 18, 24, 36, 48, 54, 54, 54 };
        static readonly int[] RATE_HT = { 30, 60, 90, 120, 180, 240, 270, 300, 360, 400 };

        public GradientTypeEditorUI gradient;
        public DrawingLayerBase drawing_layer;
        public DrawingLayerBase zone_layer;
        public APLayer ap_layer;
        public PropMapDispaly propmap_type;
        /// <summary>
        /// When false, Pattern returns null and Gain adds 0 dB in every direction.
        /// </summary>
        public bool use_antenna_gain;

        private readonly int width, height;
        /// <summary>
        /// Set by BuildCells. Every per-cell array here is gridWidth * gridHeight long and indexed
        /// y * gridWidth + x.
        /// </summary>
        private int cellSize, gridWidth, gridHeight;
        private Cell[] cells;
        private float[][] walls;   // x1, y1, x2, y2, dB
        /// <summary>
        /// One dBm array per computed access point. Its size follows the grid it was computed on.
        /// </summary>
        private readonly Dictionary<AccessPoint, float[]> apSignal = new Dictionary<AccessPoint, float[]>();
        /// <summary>
        /// Interpolated patterns keyed by device, tuner and plane, so access points of the same
        /// model share one.
        /// </summary>
        private readonly Dictionary<string, double[]> patterns = new Dictionary<string, double[]>();
        /// <summary>
        /// Null until the first Combine; until then GetBlockSNR2 returns -128 and
        /// BuildPropagationImage returns null.
        /// </summary>
        private float[] best;

        public PropagationMatrix(int w, int h)
        {
            width = w;
            height = h;
        }

        public static double WallAttenuation(int material)
        {
            // A material index outside the table counts as 10 dB. While material_attenuation is
            // still empty, every wall counts 10 dB.
            return material >= 0 && material < material_attenuation.Length ? material_attenuation[material] : 10;
        }

        /// <summary>
        /// Builds the cells from the walls and zones, then recomputes every access point.
        /// </summary>
        public void populateModel()
        {
            // Rebuilt on every full run, so edits to walls and zones and a new pixilate_size are
            // picked up before any access point is computed.
            BuildCells();
            List<AccessPoint> aps = new List<AccessPoint>();
            if (ap_layer != null)
                foreach (AccessPoint ap in ap_layer.get_ap_devices()) aps.Add(ap);
            // Cleared so that access points removed from the layer or switched off drop out of
            // best.
            apSignal.Clear();
            foreach (AccessPoint ap in aps)
                if (ap.enabled) apSignal[ap] = Compute(ap);
            Combine();
        }

        /// <summary>
        /// Recomputes one access point; one that left the layer (or is off) loses its coverage.
        /// </summary>
        public void DoCoverage(AccessPoint ap)
        {
            // The grid is rebuilt only when there is none or the cell size changed; otherwise the
            // existing cells and walls are reused. This keeps the arrays already in apSignal the
            // same length as the new one.
            if (cells == null || cellSize != Math.Max(1, pixilate_size))
                BuildCells();
            List<AccessPoint> aps = new List<AccessPoint>();
            if (ap_layer != null)
                foreach (AccessPoint a in ap_layer.get_ap_devices()) aps.Add(a);
            // Iterates over a copy of the keys, because removing entries while enumerating the
            // dictionary itself throws.
            foreach (AccessPoint a in new List<AccessPoint>(apSignal.Keys))
                if (!aps.Contains(a)) apSignal.Remove(a);
            if (aps.Contains(ap) && ap.enabled)
                apSignal[ap] = Compute(ap);
            else
                apSignal.Remove(ap);
            Combine();
        }

        private void BuildCells()
        {
            cellSize = Math.Max(1, pixilate_size);
            // Rounds up so the plan's last pixels get a cell: width 1001 with cellSize 4 gives 251
            // columns, the last one partly outside the plan.
            gridWidth = (width + cellSize - 1) / cellSize;
            gridHeight = (height + cellSize - 1) / cellSize;
            cells = new Cell[gridWidth * gridHeight];
            for (int i = 0; i < cells.Length; i++)
            {
                cells[i] = new Cell();
                cells[i].coverage_type = CoverageZone.CoverageType.Normal;
            }

            List<float[]> wl = new List<float[]>();
            if (drawing_layer != null)
            {
                // Locks m_objects for the whole pass so the list is not read while being changed
                // under the same lock.
                lock (drawing_layer.m_objects)
                    foreach (object o in drawing_layer.m_objects)
                    {
                        Obstruction ob = o as Obstruction;
                        if (ob == null) continue;
                        float att = (float)WallAttenuation(ob.material);
                        wl.Add(new float[] { ob.StartPoint.X, ob.StartPoint.Y, ob.EndPoint.X, ob.EndPoint.Y, att });
                        double dx = ob.EndPoint.X - ob.StartPoint.X, dy = ob.EndPoint.Y - ob.StartPoint.Y;
                        // Angle of a perpendicular to the wall. A wall from (0,0) to (10,0) gives
                        // atan2(10, 0) = π/2, the unit vector (0,1), used for reflections in
                        // Compute.
                        float normal = (float)Math.Atan2(dx, -dy);
                        // About four samples per cell length, so every cell the segment crosses is
                        // marked. A 20 px wall with cellSize 4 gives n = 21, or 22 points under 1
                        // px apart.
                        int n = (int)(Math.Sqrt(dx * dx + dy * dy) * 4 / cellSize) + 1;
                        for (int k = 0; k <= n; k++)
                        {
                            int c = CellAt(ob.StartPoint.X + dx * k / n, ob.StartPoint.Y + dy * k / n);
                            if (c < 0) continue;
                            // Material is capped at 127 to fit sbyte. Where walls share a cell,
                            // the last wall's material and normal win, and the attenuation is the
                            // largest.
                            cells[c].material = (sbyte)Math.Min(ob.material, 127);
                            cells[c].attenuation_unit = Math.Max(cells[c].attenuation_unit, att);
                            cells[c].normal_angle = normal;
                            cells[c].inverse_normal_angle = normal + (float)Math.PI;
                        }
                    }
            }
            walls = wl.ToArray();

            if (zone_layer != null)
            {
                lock (zone_layer.m_objects)
                    foreach (object o in zone_layer.m_objects)
                    {
                        CoverageZone z = o as CoverageZone;
                        // A polygon needs at least three points.
                        if (z == null || z.num_points < 3) continue;
                        using (GraphicsPath path = new GraphicsPath())
                        {
                            // points is an ArrayList, so it is converted to a typed Point array
                            // for AddPolygon.
                            path.AddPolygon((Point[])z.points.ToArray(typeof(Point)));
                            // Tests each cell's centre. Where zones overlap, a later zone in the
                            // list overwrites an earlier one.
                            for (int y = 0; y < gridHeight; y++)
                                for (int x = 0; x < gridWidth; x++)
                                    if (path.IsVisible(x * cellSize + cellSize / 2f, y * cellSize + cellSize / 2f))
                                        cells[y * gridWidth + x].coverage_type = z.type;
                        }
                    }
            }
        }

        private int CellAt(double x, double y)
        {
            // Math.Floor, rather than a cast, sends -0.5 to column -1 so it is rejected instead of
            // landing in column 0.
            int cx = (int)Math.Floor(x / cellSize), cy = (int)Math.Floor(y / cellSize);
            return cx < 0 || cy < 0 || cx >= gridWidth || cy >= gridHeight ? -1 : cy * gridWidth + cx;
        }

        private double Ppm()
        {
            // An unscaled plan (ppm 0 or below) uses 10 pixels per metre, so 100 px counts as 10
            // m.
            return drawing_layer != null && drawing_layer.dimension_ppm > 0 ? drawing_layer.dimension_ppm : DEFAULT_PPM;
        }

        private static double PathLoss(double metres)
        {
            // Log-distance model: the loss at 1 m from the frequency in MHz, plus 10·n·log10(d).
            // At 5500 MHz that gives 74.81 - 27.55 = 47.26 dB at 1 m, and 10 m with n = 3 adds 30
            // dB for 77.26 dB. Distances under 1 m clamp to 1, which also avoids log10(0).
            return 20 * Math.Log10(freq_to_calculate) - 27.55 + 10 * power_loss_coefficient * Math.Log10(Math.Max(metres, 1));
        }

        /// <summary>
        /// Gain in dBi per whole degree from the model's pattern in the plane of the plan (H when
        /// mounted horizontally, else E); null without use_antenna_gain.
        /// </summary>
        private double[] Pattern(AccessPoint ap)
        {
            if (!use_antenna_gain) return null;
            string plane = ap.orientation == AccessPoint.Orientation.Horizontal ? "H" : "E";
            string key = ap.device_id + "/" + ap.tuner_id + "/" + plane;
            double[] pat;
            if (patterns.TryGetValue(key, out pat)) return pat;
            SortedList<double, double> pts = new SortedList<double, double>();
            // Directions are normalised into [0, 360), e.g. -90 becomes 270. A repeated direction
            // keeps the last row's gain.
            foreach (HardwareDataSet.antennasRow r in new HardwareDataSetTableAdapters.antennasTableAdapter().GetDataByDeviceTunnerOrientation(ap.device_id, ap.tuner_id, plane))
                pts[((Convert.ToDouble(r.direction) % 360) + 360) % 360] = Convert.ToDouble(r.gain);
            pat = new double[360];
            // With no rows, the loop does not run and all 360 gains stay 0.
            for (int d = 0; d < 360 && pts.Count > 0; d++)
            {
                int i = 0;
                while (i < pts.Count && pts.Keys[i] < d) i++;
                // i0 and i1 are the measured points on either side of d, wrapping round 360. With
                // points at 0 (2 dBi) and 90 (-4 dBi), d = 200 gives i0 = 90 and i1 = 0, a span of
                // 270 and an offset of 110, so the gain is -4 + 6·110/270 ≈ -1.56.
                int i0 = (i + pts.Count - 1) % pts.Count, i1 = i % pts.Count;
                double span = ((pts.Keys[i1] - pts.Keys[i0]) % 360 + 360) % 360, off = ((d - pts.Keys[i0]) % 360 + 360) % 360;
                // A span of 0 happens with a single measured point, which then gives a constant
                // gain.
                pat[d] = span == 0 ? pts.Values[i1] : pts.Values[i0] + (pts.Values[i1] - pts.Values[i0]) * off / span;
            }
            patterns[key] = pat;
            return pat;
        }

        /// <summary>
        /// Gain towards angle (radians, screen orientation), the pattern turned by direction_offset.
        /// </summary>
        private static double Gain(double[] pat, AccessPoint ap, double angle)
        {
            if (pat == null) return 0;
            // Converts radians to degrees and turns the pattern by direction_offset: with an
            // offset of 90, a direction pointing down the screen (90°) reads pat[0].
            int deg = (int)Math.Round(angle * 180 / Math.PI - ap.direction_offset);
            return pat[((deg % 360) + 360) % 360];
        }

        private float[] Compute(AccessPoint ap)
        {
            double ppm = Ppm();
            // The runtime transmit power is used only while sync2zalnofen is set, rt_error is
            // clear and rt_tx_power is positive; otherwise the configured tx_power is used.
            double power = ap.sync2zalnofen && !ap.rt_error && ap.rt_tx_power > 0 ? ap.rt_tx_power : ap.tx_power;
            double[] pat = Pattern(ap);
            double ax = ap.p.X, ay = ap.p.Y;
            // Rays stop once they fall below this level: -95 + 5 = -90 dBm with the defaults.
            double stop = NOISE_FLOOR + snr_floor;

            // direct path at the cell corners
            int nw = gridWidth + 1;
            // Corner grid of (gridWidth + 1) × (gridHeight + 1) points, so each cell can read its
            // four corners.
            float[] node = new float[nw * (gridHeight + 1)];
            for (int j = 0; j <= gridHeight; j++)
                for (int i = 0; i <= gridWidth; i++)
                {
                    double x = i * cellSize, y = j * cellSize, dx = x - ax, dy = y - ay;
                    double s = power + Gain(pat, ap, Math.Atan2(dy, dx)) - PathLoss(Math.Sqrt(dx * dx + dy * dy) / ppm);
                    foreach (float[] w in walls)
                        if (Crosses(ax, ay, x, y, w)) s -= w[4];
                    node[j * nw + i] = (float)s;
                }
            float[] sig = new float[gridWidth * gridHeight];
            for (int j = 0; j < gridHeight; j++)
                for (int i = 0; i < gridWidth; i++)
                {
                    float a = node[j * nw + i], b = node[j * nw + i + 1], c = node[(j + 1) * nw + i], d = node[(j + 1) * nw + i + 1];
                    // Corners of -60, -62, -70 and -64 give -64 when averaged, or -60 when taking
                    // the maximum.
                    sig[j * gridWidth + i] = pixilate_average ? (a + b + c + d) / 4 : Math.Max(Math.Max(a, b), Math.Max(c, d));
                }

            // reflected paths: rays marched through the cells, a bounce at each wall entered
            if (max_reflections > 0 && walls.Length > 0)
            {
                // Each step moves half a cell, so consecutive samples along a ray are no more than
                // cellSize / 2 apart when looking for wall cells.
                double step = cellSize / 2.0;
                // Caps the total number of rays popped, reflections included. Rays still on the
                // stack when it runs out are dropped.
                int budget = 200000;
                Stack<double[]> rays = new Stack<double[]>();   // x, y, angle, metres, dB lost, bounces, in wall
                // The step is floored at 0.05°, which allows at most 7200 initial rays; the
                // default 1° gives 360.
                for (double a = 0; a < 360; a += Math.Max(0.05, ray_angle_step))
                {
                    double r = a * Math.PI / 180;
                    // The antenna gain is stored as negative loss, so a +3 dBi direction starts
                    // with lost = -3 and raises the signal along the ray.
                    rays.Push(new double[] { ax, ay, r, 0, -Gain(pat, ap, r), 0, 0 });
                }
                while (rays.Count > 0 && budget-- > 0)
                {
                    double[] ray = rays.Pop();
                    double x = ray[0], y = ray[1], dx = Math.Cos(ray[2]) * step, dy = Math.Sin(ray[2]) * step;
                    double m = ray[3], lost = ray[4];
                    // Tracks whether the previous step was inside a wall cell, so a wall several
                    // cells thick causes one bounce and one attenuation, not one per cell.
                    bool inWall = ray[6] != 0;
                    for (;;)
                    {
                        x += dx; y += dy; m += step / ppm;
                        int c = CellAt(x, y);
                        if (c < 0) break;
                        // m is the whole length travelled, including before any bounce, so path
                        // loss keeps growing after a reflection.
                        double s = power - PathLoss(m) - lost;
                        if (s < stop) break;
                        bool wall = cells[c].material >= 0;
                        if (wall && !inWall)
                        {
                            if (ray[5] < max_reflections)
                            {
                                double n = cells[c].normal_angle, vx = Math.Cos(ray[2]), vy = Math.Sin(ray[2]);
                                double dot = vx * Math.Cos(n) + vy * Math.Sin(n);
                                double rx = vx - 2 * dot * Math.Cos(n), ry = vy - 2 * dot * Math.Sin(n);
                                // Mirrors the direction as v - 2(v·n)n with a unit normal. For a
                                // vertical wall (normal (-1,0)) and v = (1,0), dot = -1 and the
                                // ray returns along (-1,0). The reflected ray restarts one step
                                // back, outside the wall, with 6 dB more loss and one more bounce,
                                // while the current ray goes on through the wall.
                                rays.Push(new double[] { x - dx, y - dy, Math.Atan2(ry, rx), m, lost + REFLECTION_LOSS, ray[5] + 1, 0 });
                            }
                            lost += cells[c].attenuation_unit;
                            s -= cells[c].attenuation_unit;
                        }
                        inWall = wall;
                        // Only reflected rays write to sig, keeping the stronger value. Rays that
                        // have not bounced only spawn reflections, because the direct path is
                        // already in sig from the corner pass.
                        if (ray[5] > 0 && s > sig[c]) sig[c] = (float)s;
                    }
                }
            }
            return sig;
        }

        private static bool Crosses(double ax, double ay, double bx, double by, float[] w)
        {
            double d1 = Side(w[0], w[1], w[2], w[3], ax, ay), d2 = Side(w[0], w[1], w[2], w[3], bx, by);
            // Both ends on the same side of the wall, or one touching its line, means no crossing;
            // the test is strict.
            if (d1 * d2 >= 0) return false;
            double d3 = Side(ax, ay, bx, by, w[0], w[1]), d4 = Side(ax, ay, bx, by, w[2], w[3]);
            return d3 * d4 < 0;
        }

        private static double Side(double x1, double y1, double x2, double y2, double px, double py)
        {
            // Cross product whose sign tells which side of the line through (x1,y1)-(x2,y2) the
            // point lies on; it is zero on the line.
            return (x2 - x1) * (py - y1) - (y2 - y1) * (px - x1);
        }

        private void Combine()
        {
            float[] b = new float[gridWidth * gridHeight];
            for (int i = 0; i < b.Length; i++) b[i] = NONE;
            foreach (float[] s in apSignal.Values)
                for (int i = 0; i < b.Length; i++)
                    if (s[i] > b[i]) b[i] = s[i];
            // best is replaced in one assignment. Readers copy it to a local first, so each one
            // uses a single array throughout.
            best = b;
        }

        /// <summary>
        /// SNR in dB at plan pixel (x, y); -128 where it is below snr_floor or nothing covers it.
        /// </summary>
        public sbyte GetBlockSNR2(int x, int y)
        {
            float[] b = best;
            if (b == null || x < 0 || y < 0 || x >= width || y >= height) return -128;
            // Maps the pixel to its cell: with cellSize 4, pixel (10,7) falls in cell (2,1). A
            // value of -60 dBm gives an SNR of 35.
            double snr = b[(y / cellSize) * gridWidth + x / cellSize] - NOISE_FLOOR;
            if (snr < snr_floor) return -128;
            // Capped at 127 to fit sbyte.
            return (sbyte)Math.Min(127, Math.Round(snr));
        }

        /// <summary>
        /// Highest 802.11a rate and highest HT rate (Mbps) that the SNR carries; 0 below the first
        /// step.
        /// </summary>
        public void GetDataRate(sbyte snr, out int rate_a, out int rate_ht)
        {
            // The loop keeps the last threshold met. An SNR of 20 passes 18 at index 5, giving 36
            // and 240 Mbps.
            rate_a = 0;
            rate_ht = 0;
            for (int i = 0; i < RATE_SNR.Length; i++)
                if (snr >= RATE_SNR[i])
                {
                    rate_a = RATE_A[i];
                    rate_ht = RATE_HT[i];
                }
        }

        /// <summary>
        /// Metres at which a transmitter of tx_power dBm falls to min_signal dBm at freq MHz with
        /// path loss exponent plc.
        /// </summary>
        public double GetCoverageRadius(int freq, double min_signal, int tx_power, double plc)
        {
            double fspl = 20 * Math.Log10(freq) - 27.55;
            // Solves tx - fspl - 10·plc·log10(d) = min_signal for d. At 5500 MHz, 20 dBm, -67 dBm
            // and plc 3: 10^((20 - 47.26 + 67) / 30) ≈ 21.1 m.
            return Math.Pow(10, (tx_power - fspl - min_signal) / (10 * plc));
        }

        /// <summary>
        /// The coverage map at plan size, coloured through the gradient by SNR or data rate in
        /// contour_range bands; no colour where nothing is covered or in exclusion zones.
        /// </summary>
        public Bitmap BuildPropagationImage()
        {
            float[] b = best;
            if (b == null) return null;
            Color[] pal = new Color[256];
            // Samples the gradient into a 256-entry palette, so each cell needs only an array
            // lookup.
            using (Bitmap gi = gradient.gradientBuilder.GetGradientImage(new Rectangle(0, 0, 256, 1)))
                for (int i = 0; i < 256; i++)
                    pal[i] = gi.GetPixel(i * gi.Width / 256, 0);
            int dummy, maxRate;
            // The HT rate at snr_max is the top of the data-rate scale; with the default 45 dB it
            // is 400.
            GetDataRate((sbyte)Math.Min(127, snr_max), out dummy, out maxRate);

            int[] cellColour = new int[b.Length];
            for (int i = 0; i < b.Length; i++)
            {
                double snr = b[i] - NOISE_FLOOR;
                // Skipped cells keep colour 0, which is transparent black in ARGB.
                if (snr < snr_floor || cells[i].coverage_type == CoverageZone.CoverageType.Exclusion) continue;
                if (contour_range > 0)
                    snr = snr_floor + Math.Floor((snr - snr_floor) / contour_range) * contour_range;
                double t;
                if (propmap_type == PropMapDispaly.SNR)
                    t = (snr - snr_floor) / Math.Max(1, snr_max - snr_floor);
                else
                {
                    int ra, rh;
                    GetDataRate((sbyte)Math.Min(127, snr), out ra, out rh);
                    t = (double)rh / Math.Max(1, maxRate);
                }
                // Clamps t to 0–1 so the palette index stays within 0–255.
                cellColour[i] = pal[(int)(Math.Max(0, Math.Min(1, t)) * 255)].ToArgb();
            }

            int[] px = new int[width * height];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                    px[y * width + x] = cellColour[(y / cellSize) * gridWidth + x / cellSize];
            Bitmap bmp = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            BitmapData data = bmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            for (int y = 0; y < height; y++)
                Marshal.Copy(px, y * width, data.Scan0 + y * data.Stride, width);
            bmp.UnlockBits(data);
            return bmp;
        }

        /// <summary>
        /// The image with every pixel whose colour differs from its right or lower neighbour by
        /// more than threshold (sum of channel differences) painted in colour: the band edges.
        /// </summary>
        public Image EdgeDetection(Bitmap source, int threshold, Color colour)
        {
            // Compares against an untouched copy, so pixels already painted in result do not feed
            // later comparisons. The caller owns the returned image.
            Bitmap src = new Bitmap(source);
            Bitmap result = new Bitmap(src);
            for (int y = 0; y < src.Height; y++)
                for (int x = 0; x < src.Width; x++)
                {
                    Color c = src.GetPixel(x, y);
                    if ((x + 1 < src.Width && Differs(c, src.GetPixel(x + 1, y), threshold)) ||
                        (y + 1 < src.Height && Differs(c, src.GetPixel(x, y + 1), threshold)))
                        result.SetPixel(x, y, colour);
                }
            src.Dispose();
            return result;
        }

        private static bool Differs(Color a, Color b, int threshold)
        {
            // Sums the absolute differences over A, R, G and B, which gives 0–1020.
            return Math.Abs(a.A - b.A) + Math.Abs(a.R - b.R) + Math.Abs(a.G - b.G) + Math.Abs(a.B - b.B) > threshold;
        }
    }
}
