/*
 * A circle drawing object: it keeps a center, a radius and a pen, draws itself as an ellipse
 * inside the square around the center, and moves by replacing the center.
 */
using System.Drawing;

namespace BrariVio
{
    /// <summary>
    /// 圆形图元
    /// </summary>
	public class CircleObj : DrawingObject
	{
		public int radius;
		public Point center;
		public Pen pen;

        /// <summary>
        /// 构造函数
        /// </summary>
		public CircleObj(Point p, int r, Color c)
		{
			center = p;
			radius = r;
			pen = new Pen(c);
		}

        /// <summary>
        /// 绘图
        /// </summary>
		public override void draw_shape(Graphics g, DisplayItems show_items)
		{
			// The square's side is twice the radius; for example, center (10,10) with radius 5
			// gives the rectangle (5,5,10,10).
			Rectangle rect = new Rectangle(center.X - radius, center.Y - radius, 2 * radius, 2 * radius);
			// The width is set to 2 on every draw, so any width the pen had before is overwritten.
			pen.Width = 2;
			g.DrawEllipse(pen, rect);
		}

        /// <summary>
        /// 重设图元位置
        /// </summary>
		public override void reset_location(Point p)
		{
			center = p;
		}
	}
}
