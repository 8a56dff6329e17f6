/*
 * A point marker drawn as a filled circle 10 pixels wide centred on its point: Chocolate for
 * colour code 0 and Blue for any other code. Moving it replaces the centre.
 */
using System.Drawing;

namespace BrariVio
{
  public class ResultObj : DrawingObject
  {
    public Point center;
    public int clr;

    public ResultObj(Point p)
    {
      this.center = p;
    }

    public ResultObj(Point p, int c)
    {
      this.center = p;
      this.clr = c;
    }

    public override void draw_shape(Graphics g, DrawingObject.DisplayItems show_items)
    {
      // Offsetting by 5 centres the 10 by 10 box on the point.
      Rectangle rectangle = new Rectangle(this.center.X - 5, this.center.Y - 5, 10, 10);
      if (this.clr == 0)
      {
        g.FillEllipse(Brushes.Chocolate, rectangle);
      }
      else
      {
        g.FillEllipse(Brushes.Blue, rectangle);
      }
    }

    public override void reset_location(Point p)
    {
      this.center = p;
    }
  }
}
