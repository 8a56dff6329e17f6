/*
 * Locates a device from its distances to placed access points and draws the result. ShowLocation
 * turns metre distances into plan-pixel circles around the matching access points and finds their
 * meeting point with Trilaterate. It then redraws the circle and result layers of the display and
 * appends a LocatedDevice record. PlacedAPDictionary and dimension_ppm must be set and a display
 * attached first; otherwise nothing is drawn or recorded.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace BrariVio.LocationTracking
{
    /// <summary>
    /// Shows a located device: a range circle round each reference access point and the device
    /// mark where the circles meet; keeps every device located in this session.
    /// </summary>
    public class LTResultPresenter : PresenterBase
    {
        /// <summary>
        /// Keyed the same way as the metres dictionary; only keys found here take part.
        /// </summary>
        public Dictionary<string, AP> PlacedAPDictionary;
        /// <summary>
        /// Plan pixels per metre; it must be positive.
        /// </summary>
        public double dimension_ppm;
        /// <summary>
        /// Grows by one on each successful ShowLocation and is never cleared here.
        /// </summary>
        public List<LocatedDevice> Located = new List<LocatedDevice>();

        public class LocatedDevice
        {
            public DateTime Time;
            public Point Spot;
            /// <summary>
            /// These fields hold the caller's dictionaries by reference, not copies.
            /// </summary>
            public Dictionary<string, int> RSSI;
            public Dictionary<string, double> Distance;
        }

        // metres: distance to each placed access point by its key. Null when fewer than three are placed.
        public LocatedDevice ShowLocation(Dictionary<string, double> metres, Dictionary<string, int> rssi)
        {
            if (displayPanel == null || dimension_ppm <= 0 || PlacedAPDictionary == null)
                return null;
            List<PointF> centers = new List<PointF>();
            List<double> radii = new List<double>();
            foreach (KeyValuePair<string, double> kv in metres)
            {
                AP ap;
                if (!PlacedAPDictionary.TryGetValue(kv.Key, out ap))
                    continue;
                centers.Add(new PointF(ap.location.X, ap.location.Y));
                // The radius is in plan pixels: 5 m at 20 pixels per metre gives 100.
                radii.Add(kv.Value * dimension_ppm);
            }
            // Distances for keys that are not placed are ignored, so three matches are needed, not
            // just three entries.
            if (centers.Count < 3)
                return null;
            PointF p = Trilaterate(centers, radii);

            // Only CircleObj items are removed from the circle layer; other objects there stay.
            displayPanel.res_layer.m_objects.Clear();
            for (int i = displayPanel.circle_drawing.m_objects.Count - 1; i >= 0; i--)
            {
                if (displayPanel.circle_drawing.m_objects[i] is CircleObj)
                    displayPanel.circle_drawing.m_objects.RemoveAt(i);
            }
            for (int i = 0; i < centers.Count; i++)
                displayPanel.circle_drawing.AddObject(new CircleObj(Point.Round(centers[i]), (int)Math.Round(radii[i]), Color.DarkOrange));
            // ResultObj draws its 10 px mark down-right of center
            displayPanel.res_layer.AddObject(new LocationResultObject(new Point((int)Math.Round(p.X) - 5, (int)Math.Round(p.Y) - 5), 1));
            displayPanel.show_circle = true;
            displayPanel.Invalidate();

            LocatedDevice d = new LocatedDevice();
            d.Time = DateTime.Now;
            d.Spot = Point.Round(p);
            d.RSSI = rssi;
            d.Distance = metres;
            Located.Add(d);
            return d;
        }

        // Least squares of the circle equations less the first; collinear centres give the 1/r weighted centroid.
        public static PointF Trilaterate(List<PointF> c, List<double> r)
        {
            // Subtracting the first circle equation from each other one gives a linear row ax·x +
            // ay·y = b. These sums build the normal equations AᵀA and Aᵀb.
            double a11 = 0, a12 = 0, a22 = 0, b1 = 0, b2 = 0;
            for (int i = 1; i < c.Count; i++)
            {
                double ax = 2.0 * (c[i].X - c[0].X), ay = 2.0 * (c[i].Y - c[0].Y);
                double b = r[0] * r[0] - r[i] * r[i] + (double)c[i].X * c[i].X - (double)c[0].X * c[0].X + (double)c[i].Y * c[i].Y - (double)c[0].Y * c[0].Y;
                a11 += ax * ax; a12 += ax * ay; a22 += ay * ay;
                b1 += ax * b; b2 += ay * b;
            }
            // The system is solved by Cramer's rule. For example, centres (0,0), (10,0) and (0,10)
            // with every radius √50 give a11 = a22 = 400, a12 = 0 and b1 = b2 = 2000, so the point
            // is (5,5).
            double det = a11 * a22 - a12 * a12;
            // A determinant that is small relative to a11·a22 means the centres lie on a line or
            // coincide, and the system has no unique answer.
            if (Math.Abs(det) > 1e-6 * Math.Max(1.0, a11 * a22))
                return new PointF((float)((a22 * b1 - a12 * b2) / det), (float)((a11 * b2 - a12 * b1) / det));
            double w = 0, x = 0, y = 0;
            for (int i = 0; i < c.Count; i++)
            {
                // Nearer circles weigh more, and radii below 1 count as 1 so that the weights stay
                // finite.
                double wi = 1.0 / Math.Max(r[i], 1.0);
                w += wi; x += wi * c[i].X; y += wi * c[i].Y;
            }
            return new PointF((float)(x / w), (float)(y / w));
        }
    }
}
