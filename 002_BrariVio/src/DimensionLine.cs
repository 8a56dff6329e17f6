/*
 * Draws an arrowed line between a start point and an end point that can be dragged. The inherited
 * length field holds the pixel distance between the two ends: the constructor and adjust_location
 * compute it, while reset_location collapses both ends onto one point.
 */
using System;
using System.Drawing;

namespace BrariVio
{
	public class DimensionLine : DrawingObject
	{
		Point point1, point2;

		#region Constructors

		public DimensionLine( int x1, int y1, int x2, int y2 )
		{
			point1 = new Point( x1, y1 );
			point2 = new Point( x2, y2 );
			// Euclidean pixel distance between the ends, e.g. (0,0) to (3,4) gives 5.
			length = Math.Sqrt( Math.Pow( (point2.X - point1.X), 2 ) + Math.Pow( (point2.Y - point1.Y), 2 ) );
		}

		#endregion

		#region Accessors

		public Point StartPoint
		{
			get
			{
				return this.point1;
			}
			set
			{
				point1 = value;
			}
		}

		public Point EndPoint
		{
			get
			{
				return this.point2;
			}
			set
			{
				point2 = value;
			}
		}

		#endregion

		#region Functions

		// Redraw the shape.
		public override void draw_shape( Graphics g, DisplayItems show_items )
		{
			Pen pen = new Pen( Color.BlueViolet, 3 );
			pen.StartCap = System.Drawing.Drawing2D.LineCap.Square;
			// The arrowhead sits on point2, the end that adjust_location moves, so it shows where
			// the drag went.
			pen.EndCap = System.Drawing.Drawing2D.LineCap.ArrowAnchor;
			g.DrawLine( pen, this.point1, this.point2 );
			pen.Dispose();
		}

		// Adjusts the shape's location while dragging a control handle.
		public override void adjust_location( Point p )
		{
			point2.X = p.X;
			point2.Y = p.Y;

			// Recomputed on each drag so length follows the moved end.
			length = Math.Sqrt( Math.Pow( (point2.X - point1.X), 2 ) + Math.Pow( (point2.Y - point1.Y), 2 ) );
		}

		// Resets the shape's location.
		public override void reset_location( Point p )
		{
			point1.X = p.X;
			point1.Y = p.Y;
			point2.X = p.X;
			point2.Y = p.Y;
		}

		#endregion

	}
}
