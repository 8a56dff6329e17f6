using System;
using System.Collections;
using System.Drawing;

namespace BrariVio
{
	/// <summary>
	/// Serializable so the zone is saved with the drawing; the points list holds boxed Point
	/// values.
	/// </summary>
	[Serializable()]
	public class CoverageZone : DrawingObject
	{
		/// <summary>
		/// The points are the polygon vertices in drawing order; the last one is the vertex being
		/// dragged.
		/// </summary>
		public ArrayList points;
		public CoverageType type;

		public CoverageZone( CoverageType type )
		{
			this.points = new ArrayList();
            this.name = type.ToString();
			this.type = type;
			this.enabled = true;
		}

		public int num_points
		{
			get
			{
				return this.points.Count;
			}
		}

		public override void draw_shape( Graphics g, DisplayItems show_items )
		{
			// Don't show a coverage zone if it's disabled!
			if (this.enabled == false)
				return;

			Color color;
			Color colorOutline;
			// The types of coverage zones and item display options are mixed and matched.
			switch (this.type)
			{
				// Each zone type draws only if its own DisplayItems flag is set in show_items.
				case CoverageType.Limited:
					// Don't show limited coverage zones now?
					if ((show_items & DisplayItems.CZ_LIMITED) != DisplayItems.CZ_LIMITED)
						return;

					// translucent magenta fill
					color = Color2Transparent( 60, Color.DarkMagenta );
					// translucent navy outline
					colorOutline = Color2Transparent( 40, Color.Navy );
					break;
				case CoverageType.Exclusion:
					// Don't draw exclusion coverage zones now?
					if ((show_items & DisplayItems.CZ_EXCLUSION) != DisplayItems.CZ_EXCLUSION)
						return;
					color = Color2Transparent( 60, Color.DarkGray );
					colorOutline = Color2Transparent( 60, Color.DarkGoldenrod );
					break;
				case CoverageType.Normal:
				// Any value not listed is drawn like a normal zone.
				default:
					// Don't draw normal coverage zones now?
					if ((show_items & DisplayItems.CZ_NORMAL) != DisplayItems.CZ_NORMAL)
						return;
					color = Color2Transparent( 60, Color.DarkSeaGreen );
					colorOutline = Color2Transparent( 40, Color.DarkOrange );
					break;
			}

			// Fill it (translucent), outline in a different color.
			Brush br = new SolidBrush( color );
			Pen pn = new Pen( colorOutline, 3 );
			pn.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;

			// Needs at least one point; a zone that has only just been reset has two equal points
			// and draws as a dot.
			if (this.points.Count > 0)
			{
				Point[] points = (Point[])this.points.ToArray( typeof( Point ) );
				g.FillPolygon( br, points );
				g.DrawPolygon( pn, points );
			}

			// Cleanup
			br.Dispose();
			pn.Dispose();
		}

		// Adjusts the shape's location while dragging a control handle.
		public override void adjust_location( Point p )
		{
			if (this.points.Count > 0)
			{
				// Point is a struct, so editing the copy changes nothing in the list; the last
				// entry is removed and the edited copy added in its place.
				Point point = (Point)this.points[( this.points.Count - 1 )];
				point.X = p.X;
				point.Y = p.Y;
				this.points.RemoveAt( this.points.Count - 1 );
				this.points.Add( point );
			}
		}

		// Resets the shape's location after you set its first two handles.
		public override void reset_location( Point p )
		{
			// Starts again with two copies of the same point: the first is the fixed vertex and
			// the second follows the mouse.
			this.points.Clear();
			this.points.Add( p );
			this.points.Add( p );
		}

		/// <summary>
		/// Adds a vertex that fixes the polygon so far; a new point follows after it.
		/// </summary>
		public override void add_location( Point p )
		{
			this.points.Add( p );
		}

		// Coverage zones are not rescaled.
		public override void ScalePoints( double ScaleFactor )
		{
		}

		public enum CoverageType
		{
			Normal,
			Limited,
			Exclusion
		};
	}
}
