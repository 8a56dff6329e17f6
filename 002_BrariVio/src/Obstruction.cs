using System;
using System.Drawing;

namespace BrariVio
{
	/// <summary>
	/// Serializable so a wall can be saved with the drawing; every field it holds must stay
	/// serializable.
	/// </summary>
	[Serializable()]
	public class Obstruction : DrawingObject
	{
		Point point1;
		Point point2;
		int _material;
		float _width;

		// Materials colors
		public static Color[] MaterialColor = new Color[] { Color.SaddleBrown,
															Color.SaddleBrown,
															Color.Crimson,
															Color.LightGray,
															Color.LightCoral,
															Color.DarkGray,
															Color.LightBlue,
															Color.MediumBlue,
															Color.LightGoldenrodYellow,
															Color.DarkGoldenrod };

		#region Constructors

		/// <summary>
		/// Points are stored in order: lower X first, and on equal X lower Y first. (30,5)-(10,9)
		/// is stored as (10,9)-(30,5).
		/// </summary>
		public Obstruction( int x1, int y1, int x2, int y2, int theMaterial, int theWidth )
		{
			// Points need to be sorted to be saved in the datbase.
			if (x2 < x1)
			{
				point1 = new Point( x2, y2 );
				point2 = new Point( x1, y1 );
			}
			else if ((x2 == x1) && (y2 < y1))
			{
				point1 = new Point( x2, y2 );
				point2 = new Point( x1, y1 );
			}
			else
			{
				point1 = new Point( x1, y1 );
				point2 = new Point( x2, y2 );
			}

            // The name is the tooltip text with the material index appended, so material 3 gives
            // the tooltip string followed by "3".
            this.name = Strings.obstToolTip + theMaterial;
			// The material indexes MaterialColor, so it must lie from 0 to 9 or drawing throws.
			material = theMaterial;
			width = theWidth;

			// Straight pixel distance between the ends: (0,0)-(3,4) gives 5.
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

		public int material
		{
			get
			{
				return this._material;
			}
			set
			{
				_material = value;
			}
		}

		public float width
		{
			get
			{
				return this._width;
			}
			set
			{
				_width = value;
			}
		}

		#endregion

		#region Functions

		// Redraw the shape.
		public override void draw_shape( Graphics g, DisplayItems items )
		{
			// Determine the color of the line by materials type
			Pen pen = new Pen( MaterialColor[material], 4 );
			g.DrawLine( pen, this.point1, this.point2 );
			pen.Dispose();
		}

		// Adjusts the shape's location while dragging a control handle.
		public override void adjust_location( Point p )
		{
			// Only the end point follows the handle, so the sorted order set by the constructor
			// can be lost while dragging.
			point2.X = p.X;
			point2.Y = p.Y;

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

		// Recaluate the shape points, with respect to page margins and zooming, using given scale factor.
		public override void ScalePoints( double ScaleFactor )
		{
			// Coordinates are truncated toward zero, so repeated scaling can drift by a pixel: 7 *
			// 1.5 = 10.5 becomes 10.
			point1 = new Point( (int)(point1.X * ScaleFactor), (int)(point1.Y * ScaleFactor ) );
			point2 = new Point( (int)(point2.X * ScaleFactor), (int)(point2.Y * ScaleFactor) );
		}

		#endregion

	}
}
