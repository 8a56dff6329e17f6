/*
 * A serializable drawing object, enabled from construction, that keeps an ordered list of points
 * and draws each as a red dot 6 pixels wide. reset_location starts a new list with one point,
 * add_location appends a point, and reset empties the list.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;  

namespace BrariVio
{
    [Serializable()]
    public class SurveyInspectDrawObj : DrawingObject
    {
        public ArrayList points;
        public string SurveyPathName;

        public SurveyInspectDrawObj()
        {
            points = new ArrayList();
            SurveyPathName = "";
            name = "Survey";
            enabled = true;
        }

        public override void draw_shape(Graphics g, DisplayItems show_items)
        {
            Brush b = new SolidBrush(Color.Red);

            for (int i = 0; i < points.Count; i++)
            {
                Point pp = (Point)points[i];
                // The point is the dot's top-left corner, so each dot sits below and to the right
                // of its point, unlike ResultObj's centred circle.
                Rectangle rc = new Rectangle(pp.X, pp.Y, 6, 6);
                g.FillEllipse(b, rc);
            }
            b.Dispose();
        }

        public override void reset_location(Point p)
        {
            points.Clear();
            points.Add(p);
        }

        public override void add_location(Point p)
        {
            points.Add(p);
        }

        public void reset()
        {
            points.Clear();
        }
    }
}
