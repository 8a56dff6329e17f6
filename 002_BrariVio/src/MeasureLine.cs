using System;
using System.Drawing;

namespace BrariVio
{
	public class MeasureLine : DrawingObject 
	{
		// metric or english units
		public enum DisplayUnits { English, Metric };
		/// <summary>
		/// Static, so switching units changes the labels of every measure line at once.
		/// </summary>
		public static MeasureLine.DisplayUnits display_units = MeasureLine.DisplayUnits.English; //default to English

		Point point1, point2;
		/// <summary>
		/// Pixels per meter, which must be nonzero: a length of 200 pixels at 50 gives 4 meters.
		/// </summary>
		public double dimension;

		#region Constructors

		public MeasureLine( int x1, int y1, int x2, int y2, double Dimension )
		{
			point1 = new Point( x1, y1 );
			point2 = new Point( x2, y2 );
			length = Math.Sqrt( Math.Pow( (point2.X - point1.X), 2 ) + Math.Pow( (point2.Y - point1.Y), 2 ) );
			dimension = Dimension;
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
		public override void draw_shape( Graphics g, DisplayItems items )
		{
			Pen pen = new Pen( Color.DarkSeaGreen, 3 );
			pen.StartCap = System.Drawing.Drawing2D.LineCap.ArrowAnchor;
			pen.EndCap = System.Drawing.Drawing2D.LineCap.ArrowAnchor;
			g.DrawLine( pen, this.point1, this.point2 );

			// Calculate text and box locations.
			int x = point2.X + 15;
			// The label box sits 15 pixels right of and above the end point, so it does not cover
			// the arrow head.
			int y = point2.Y - 15;

			// Convert length in pixels to meters
			double lengthM = length / dimension;

			// Display dimensions in meters or feet. Handle conversion.
			String sDimensions;
			// 3.2808399 feet per meter: 4 meters is shown as "13.12 feet".
			if(display_units == DisplayUnits.English)
				sDimensions = String.Format("{0:0.00} feet", lengthM * 3.2808399);
			else
				sDimensions = String.Format("{0:0.00} meters", lengthM);

			// Set up the font
			Font font = new Font("Arial", 8, FontStyle.Bold);

			// Measure the text's size.
			SizeF string_size = g.MeasureString( sDimensions, font );
			// 5 pixels of extra width give the text a little room inside the border.
			int width = (int)string_size.Width + 5;
			int height = (int)string_size.Height;

			// Draw the label's rectangle.
			Rectangle rect = new Rectangle( x, y, width, height );
			Pen rectPen = new Pen( Color.Red );
			SolidBrush rectBrush = new SolidBrush( Color.Wheat );
			Point p = new Point( x, y );
			SolidBrush brush = new SolidBrush( Color.Black );
			g.FillRectangle( rectBrush, rect );
			g.DrawRectangle( rectPen, rect );
			g.DrawString( sDimensions, font, brush, p );

			// Cleanup
			pen.Dispose();
			rectPen.Dispose();
			font.Dispose();
			brush.Dispose();
			rectBrush.Dispose();
		}

		// Adjusts the shape's location while dragging a control handle.
		public override void adjust_location( Point p )
		{
			point2.X = p.X;
			point2.Y = p.Y;

			// Only the pixel length changes; dimension stays fixed, so the label follows the drag.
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
