/*
 * Chooses plan positions for extra access points that copy one model, so that zone sample points
 * reach a signal threshold. The call order matters: Configure sets the inputs, RenderCoverageMap
 * fills samples and candidates and builds the private matrix and coverCount,
 * ApplyPinnedAccessPoints counts pinned devices, PlaceAtCandidates adds access points greedily,
 * and PlanAllAccessPoints prunes redundant ones and publishes them for GetChosenPoints. The steps
 * share coverCount, one counter per sample, and percent is derived from it. ClearResults empties
 * all state and is needed between runs, because RenderCoverageMap appends to samples without
 * clearing them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using BrariVio;

namespace AutoPlanning
{
    /// <summary>
    /// Places copies of one access point model so that the sample points of the normal and limited
    /// coverage zones receive signal_level dBm. Signals come from a PropagationMatrix of its own
    /// (same walls and zones), so the plan is not touched. Pinned access points count as placed;
    /// no access point goes into an exclusion zone.
    /// </summary>
    public class AutoPlanner
    {
        /// <summary>
        /// RenderCoverageMap widens the candidate grid until this many or fewer points remain,
        /// which bounds the scoring loop in PlaceAtCandidates.
        /// </summary>
        const int MAX_CANDIDATES = 400;

        /// <summary>
        /// matrix is read only for its gradient and antenna gain settings; work is the private
        /// matrix that computes the signal of one access point at a time.
        /// </summary>
        private PropagationMatrix matrix, work;
        private AccessPoint model;
        private DrawingLayer zoneLayer, drawingLayer;
        private APLayer apLayer;
        private double radius, overlap, signal_level;
        private readonly List<Point> samples = new List<Point>();
        private readonly List<Point> candidates = new List<Point>();
        private readonly List<Point> placed = new List<Point>();
        /// <summary>
        /// placedCover[k] is the sample mask of placed[k]; both lists are kept the same length and
        /// order.
        /// </summary>
        private readonly List<bool[]> placedCover = new List<bool[]>();
        /// <summary>
        /// One counter per sample, holding how many counted access points give it the required
        /// signal; it stays empty until RenderCoverageMap sizes it.
        /// </summary>
        private int[] coverCount = new int[0];
        /// <summary>
        /// Guarded by its own lock, because GetChosenPoints copies it.
        /// </summary>
        private readonly ArrayList chosen = new ArrayList();
        /// <summary>
        /// Volatile so that GetCoveragePercent can read progress from another thread while planning
        /// runs.
        /// </summary>
        private volatile int percent;

        public void Configure(PropagationMatrix matrix, AccessPoint model, DrawingLayer zoneLayer, DrawingLayer drawingLayer, APLayer apLayer, int est_radius, double overlap, double signal_level)
        {
            this.matrix = matrix;
            this.model = model;
            this.zoneLayer = zoneLayer;
            this.drawingLayer = drawingLayer;
            this.apLayer = apLayer;
            // Overlap is clamped to 0..5, so the radius shrinks by at most half. For example,
            // est_radius 100 with overlap 2 gives a radius of 100 × 0.8 = 80, and the floor of two
            // matrix cells keeps tiny estimates usable.
            this.overlap = Math.Max(0, Math.Min(5, overlap));
            this.signal_level = signal_level;
            // overlap is stored as tenths of the radius (1.0 = 10 %): neighbours are planned closer
            this.radius = Math.Max(2 * PropagationMatrix.pixilate_size, est_radius * (1 - this.overlap / 10));
        }

        public void ClearResults()
        {
            samples.Clear();
            candidates.Clear();
            placed.Clear();
            placedCover.Clear();
            coverCount = new int[0];
            lock (chosen)
                chosen.Clear();
            percent = 0;
        }

        /// <summary>
        /// Samples the zones to cover, lays candidate positions over them and sets up the matrix.
        /// </summary>
        public void RenderCoverageMap()
        {
            List<GraphicsPath> paths = new List<GraphicsPath>();
            List<CoverageZone.CoverageType> types = new List<CoverageZone.CoverageType>();
            // box grows to the union of the bounds of covering zones only. Exclusion zones add
            // nothing, and if no zone qualifies the box stays empty, so no samples or candidates
            // result.
            Rectangle box = Rectangle.Empty;
            if (zoneLayer != null)
            {
                lock (zoneLayer.m_objects)
                    foreach (object o in zoneLayer.m_objects)
                    {
                        CoverageZone z = o as CoverageZone;
                        // Zones with fewer than three points enclose no area and are skipped.
                        if (z == null || z.num_points < 3) continue;
                        GraphicsPath path = new GraphicsPath();
                        path.AddPolygon((Point[])z.points.ToArray(typeof(Point)));
                        paths.Add(path);
                        types.Add(z.type);
                        if (z.type != CoverageZone.CoverageType.Exclusion)
                        {
                            Rectangle r = Rectangle.Round(path.GetBounds());
                            box = box.IsEmpty ? r : Rectangle.Union(box, r);
                        }
                    }
            }

            int cellSize = Math.Max(1, PropagationMatrix.pixilate_size);
            // Sample spacing is a sixth of the radius, capped at 16 px and never below one matrix
            // cell. With radius 80 and a cell of at most 13, step is 13.
            int step = Math.Max(cellSize, Math.Min((int)(radius / 6), 16));
            for (int y = box.Top + step / 2; y < box.Bottom; y += step)
                for (int x = box.Left + step / 2; x < box.Right; x += step)
                    if (ToCover(paths, types, x, y))
                        samples.Add(new Point(x, y));

            // The candidate grid starts at half the radius (40 for radius 80) and becomes 1.5
            // times coarser on each pass.
            double cstep = Math.Max(step, radius / 2);
            do
            {
                candidates.Clear();
                for (double y = box.Top + cstep / 2; y < box.Bottom; y += cstep)
                    for (double x = box.Left + cstep / 2; x < box.Right; x += cstep)
                        if (ToCover(paths, types, (int)x, (int)y))
                            candidates.Add(new Point((int)x, (int)y));
                cstep *= 1.5;
            } while (candidates.Count > MAX_CANDIDATES);
            foreach (GraphicsPath p in paths)
                p.Dispose();

            // The work matrix spans from the origin to one cell past the box, so sample
            // coordinates serve directly as matrix coordinates.
            work = new PropagationMatrix(Math.Max(1, box.Right + cellSize), Math.Max(1, box.Bottom + cellSize));
            work.drawing_layer = drawingLayer;
            work.zone_layer = zoneLayer;
            // This layer starts empty; Cover puts a single access point in it at a time.
            work.ap_layer = new APLayer();
            if (matrix != null)
            {
                work.gradient = matrix.gradient;
                work.use_antenna_gain = matrix.use_antenna_gain;
            }
            // coverCount is sized here, so RenderCoverageMap must run before any method that adds
            // coverage.
            coverCount = new int[samples.Count];
        }

        // The last zone drawn over a point decides its type, as in the matrix.
        private static bool ToCover(List<GraphicsPath> paths, List<CoverageZone.CoverageType> types, int x, int y)
        {
            // When several zones contain the point, the highest index wins.
            int found = -1;
            for (int i = 0; i < paths.Count; i++)
                if (paths[i].IsVisible(x, y))
                    found = i;
            return found >= 0 && types[found] != CoverageZone.CoverageType.Exclusion;
        }

        public void ApplyPinnedAccessPoints()
        {
            // Does nothing until RenderCoverageMap has built work.
            if (apLayer == null || work == null) return;
            // Only pinned, enabled devices count, and a copy of each is simulated. Its coverage
            // enters coverCount but not placed, so pruning never removes it.
            foreach (AccessPoint ap in apLayer.get_ap_devices())
                if (ap.pinned && ap.enabled)
                    Add(Cover(new AccessPoint(ap)), 1);
            UpdatePercent();
        }

        /// <summary>
        /// Places access points one by one at the candidate with most uncovered samples in reach
        /// until the target share (auto_fitness_thold) is covered or no candidate adds coverage.
        /// </summary>
        public void PlaceAtCandidates()
        {
            if (work == null || model == null) return;
            // Each candidate is tried at most once, whether or not it was kept.
            bool[] tried = new bool[candidates.Count];
            double r2 = radius * radius;
            // Placement stops at auto_fitness_thold percent, capped at 100.
            while (percent < Math.Min(100, PropagationMatrix.auto_fitness_thold))
            {
                int best = -1, bestScore = 0;
                for (int c = 0; c < candidates.Count; c++)
                {
                    if (tried[c]) continue;
                    int score = 0;
                    for (int i = 0; i < samples.Count; i++)
                    {
                        double dx = samples[i].X - candidates[c].X, dy = samples[i].Y - candidates[c].Y;
                        // The score is a geometric estimate that counts uncovered samples within
                        // the radius and ignores walls.
                        if (coverCount[i] == 0 && dx * dx + dy * dy <= r2) score++;
                    }
                    if (score > bestScore)
                    {
                        best = c;
                        bestScore = score;
                    }
                }
                // When no candidate scores above zero there is nothing left to gain, so placement
                // ends even below the target.
                if (best < 0) break;
                tried[best] = true;
                AccessPoint ap = new AccessPoint(model);
                ap.p = candidates[best];
                // The simulated signal, not the estimate, decides the real gain.
                bool[] cover = Cover(ap);
                int gain = 0;
                for (int i = 0; i < cover.Length; i++)
                    if (cover[i] && coverCount[i] == 0) gain++;
                // A candidate whose signal reaches no new sample is dropped, and the loop picks
                // again.
                if (gain == 0) continue;
                Add(cover, 1);
                placed.Add(ap.p);
                placedCover.Add(cover);
                UpdatePercent();
            }
        }

        /// <summary>
        /// Drops placed access points whose every covered sample is covered by another one too,
        /// and publishes the rest.
        /// </summary>
        public void PlanAllAccessPoints()
        {
            // Pruning runs greedily in placement order. Each removal lowers counts, so a later
            // access point may become needed after an earlier one is removed.
            for (int k = 0; k < placed.Count; k++)
            {
                bool needed = false;
                // An access point is needed when some sample it covers has no other counted access
                // point, that is, a count below 2.
                for (int i = 0; i < coverCount.Length && !needed; i++)
                    needed = placedCover[k][i] && coverCount[i] < 2;
                if (needed) continue;
                Add(placedCover[k], -1);
                placed.RemoveAt(k);
                placedCover.RemoveAt(k);
                // Step back so that the element shifted into slot k is checked.
                k--;
            }
            lock (chosen)
            {
                chosen.Clear();
                foreach (Point p in placed)
                    chosen.Add(p);
            }
            UpdatePercent();
        }

        /// <summary>Plan positions (Point) of the access points to add.</summary>
        public ArrayList GetChosenPoints()
        {
            lock (chosen)
                return new ArrayList(chosen);
        }

        /// <summary>Share 0..100 of the zone samples covered so far.</summary>
        public int GetCoveragePercent()
        {
            return percent;
        }

        // The samples that ap alone gives at least signal_level.
        private bool[] Cover(AccessPoint ap)
        {
            // work.ap_layer holds only this access point, so the result is its own signal and not
            // a sum with others.
            work.ap_layer.Clear();
            work.ap_layer.AddObject(ap);
            work.DoCoverage(ap);
            // The threshold is expressed in the units GetBlockSNR2 returns: signal_level minus the
            // noise floor.
            double snr = signal_level - PropagationMatrix.NOISE_FLOOR;
            bool[] cover = new bool[samples.Count];
            for (int i = 0; i < samples.Count; i++)
            {
                sbyte s = work.GetBlockSNR2(samples[i].X, samples[i].Y);
                // The value -128 (sbyte.MinValue) is never counted as covered.
                cover[i] = s != -128 && s >= snr;
            }
            return cover;
        }

        private void Add(bool[] cover, int delta)
        {
            // A delta of +1 counts an access point in, and -1 takes it out again.
            for (int i = 0; i < cover.Length; i++)
                if (cover[i]) coverCount[i] += delta;
        }

        private void UpdatePercent()
        {
            int n = 0;
            foreach (int c in coverCount)
                if (c > 0) n++;
            // The share is rounded down: 199 of 200 samples gives 99, and no samples gives 0.
            percent = samples.Count == 0 ? 0 : Math.Min(100, n * 100 / samples.Count);
        }
    }
}
