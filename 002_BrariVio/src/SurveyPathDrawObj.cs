/*
 * A serializable survey path whose ordered points are drawn as a dashed line. Each point can also
 * be shown as a small numbered circle and as a translucent green disc of the given radius. The
 * three Show flags are all true at construction and switch those parts on and off independently.
 * reset_location and add_location set the points, while sample counts are collected separately and
 * play no part in drawing.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace BrariVio
{
    [Serializable()]
    public class SurveyPathDrawObj : DrawingObject
    {
        public ArrayList points;
        /// <summary>
        /// Filled only by AddSampleCount. Nothing in this class keeps it the same length as points.
        /// </summary>
        public ArrayList samples; // scan count
        private int radius;
        private bool _ShowRadius;
        private bool _ShowPath, _ShowPoints;

        public bool ShowRadius { get { return _ShowRadius; } set { _ShowRadius = value; } }
        public bool ShowPath { get { return _ShowPath; } set { _ShowPath = value; } }
        public bool ShowPoints { get { return _ShowPoints; } set { _ShowPoints = value; } }

        public SurveyPathDrawObj(int radius)
        {
            points = new ArrayList();
            samples = new ArrayList();
            name = "SurveyPath";
            enabled = true;

            ShowRadius = true;
            ShowPath = true;
            ShowPoints = true;

            this.radius = radius;
        }

        public override void draw_shape(Graphics g, DisplayItems show_items)
        {
            if (points == null) return;  // you have to have points

            // draw the lines
            Pen p = new Pen(Color.CadetBlue, 4);
            Color clrBlue = Color2Transparent(40, Color.Navy);
            Color clrGreen = Color2Transparent(40, Color.Green);
            Brush b = new SolidBrush(clrGreen);

            // make line dashed pen
            Pen dashPen = new Pen(clrBlue, 3);
            dashPen.DashStyle = DashStyle.Dash;


            // DrawLines needs at least two points, hence the count check. A single point draws no
            // line, only its circle and disc.
            if (ShowPath && points.Count > 1)
            {
                g.DrawLines(dashPen, (Point[])points.ToArray(typeof(Point)));
            }

            // draw the ellipses around 
            for (int i = 0; i < points.Count; i++)
            {
                Point pp = (Point)points[i];
                if (ShowPoints)
                {
                    Rectangle r = new Rectangle(pp.X - 3, pp.Y - 3, 6, 6);
                    g.DrawEllipse(p, r);
                    // display numbers
                    Point locationForText = new Point(pp.X - 3, pp.Y - 4);
                    Font theFont = new Font("Verdana", 11.0f, FontStyle.Regular);
                    SolidBrush theTextBrush = new SolidBrush(Color.Black);
                    // Labels start at 1, so the first point shows " 1". The leading space moves
                    // the number clear of the circle.
                    string theText = " " + (i + 1).ToString();

                    g.DrawString(theText, theFont, theTextBrush, locationForText);
                    theTextBrush.Dispose();
                    theFont.Dispose();
                }
                if (ShowRadius)
                {
                    // A square of side 2*radius centred on the point. For example, radius 30 at
                    // (100,100) gives (70,70,60,60).
                    Rectangle rr = new Rectangle(pp.X - radius, pp.Y - radius, radius * 2, radius * 2);
                    g.FillEllipse(b, rr);
                }
            }
            p.Dispose();
            dashPen.Dispose();
            b.Dispose();
        }

        /// <summary>
        /// Starts a fresh path with p as its only point and leaves samples unchanged.
        /// </summary>
        public override void reset_location(Point p)
        {
            points.Clear();
            points.Add(p);
        }

        public override void add_location(Point p)
        {
            points.Add(p);
        }

        public void AddSampleCount(int value)
        {
            samples.Add(value);
        }
    }
}
