/*
 * A scrollable, zoomable WinForms canvas that paints a floorplan image, optional propagation
 * overlays, a screen-space grid, several drawing layers and a snapping cursor, and maps clicks
 * back onto the objects in those layers. Model coordinates are turned into screen pixels by one
 * matrix that scales by the zoom and then offsets by the scroll position. OnPaint, the hit tests
 * and the Add methods all rely on that same mapping, in one direction or the other. update_cursor
 * keeps the snapped cursor position that the Add methods later convert into model coordinates, so
 * it must run before an object is placed. DrawingLayer holds the object lists that are drawn,
 * undone, measured and scaled.
 */
using BrariVio.Framework;

namespace BrariVio
{
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Linq;
    using System.Windows.Forms;

    public class DisplayBox : ScrollableControl, IView
    {
        /// <summary>
        /// Nothing but the background is painted while this is null, and its size sets the
        /// scrollable area.
        /// </summary>
        private Image m_floorplan_image;
        private Image m_propagation_image_ap;
        private Image m_propagation_image_sv;
        /// <summary>
        /// Scale from model units to screen pixels; the Zoom setter keeps it at or above 1e-5, so
        /// inverting the zoom matrix never divides by zero.
        /// </summary>
        private float m_zoom;
        /// <summary>
        /// Spacing in screen pixels for both the painted grid and cursor snapping; update_cursor
        /// divides by it, so it must not be zero.
        /// </summary>
        public int grid_size;
        private int m_cursor_radius;
        public bool grid_snap;
        /// <summary>
        /// Snapped cursor position in client pixels with the grid-rounded scroll offset removed;
        /// the Add methods divide it by the zoom to get model coordinates.
        /// </summary>
        private Point m_cursor_position;
        public bool show_surveyAnalysis;
        public bool show_circle;
        public bool show_lt;
        /// <summary>
        /// Only circle_drawing, res_layer and lt_drawing are created by the constructor. These four
        /// layers must be assigned before the first paint with a floorplan image, because their
        /// show flags default to true and OnPaint calls Draw on them without a null check.
        /// </summary>
        public DrawingLayer floorplan_drawing = null;
        public APLayer ap_drawing = null;
        public DrawingLayer zone_drawing = null;
        public DrawingLayer surveypath_drawing = null;
        public DrawingLayer circle_drawing = null;
        public DrawingLayer res_layer = null;
        public DrawingLayer lt_drawing = null;
        /// <summary>
        /// Alpha multiplier applied to a propagation image when it is drawn over a visible
        /// floorplan; 0.7 keeps 70% of each pixel's opacity.
        /// </summary>
        public float result_transparency = 0.7f;
        /// <summary>
        /// Alpha multiplier for the floorplan image itself; 1.0 leaves it fully opaque.
        /// </summary>
        public float background_transparency = 1.0f;
        private Mode m_currentPropagationImageMode = Mode.AccessPoint;
        private bool show_cursor_v;
        private bool show_grid_v;
        private bool show_drawing_v;
        private bool show_floorplan_image_v;
        private bool show_propagation_image_v;
        private bool show_zones_v;
        private bool show_ap_v;
        private bool show_survey_v;
        private PresenterBase theControlPresenter = null;
        /// <summary>
        /// Chooses which of the two propagation images OnPaint draws; only one of them is ever
        /// painted at a time.
        /// </summary>
        public enum Mode { AccessPoint, SuerveyPath };

        public Mode PropagationImageMode
        {
            get { return m_currentPropagationImageMode; }
            set { m_currentPropagationImageMode = value; }
        }

        public Image FloorplanImage
        {
            get { return m_floorplan_image; }
            // Replacing the image recomputes the scroll extent from the new size before
            // repainting.
            set
            {
                m_floorplan_image = value;
                this.AdjustAutoScrollMinSize();

                this.Invalidate();
            }
        }
        /// <summary>
        /// Property used for the Access point Propagation image
        /// </summary>
        public Image PropagationAPImage
        {
            get { return m_propagation_image_ap; }
            set
            {
                m_propagation_image_ap = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Property used for the survey analysis propagation image
        /// </summary>
        public Image PropagationSVImage
        {
            get { return m_propagation_image_sv; }
            set
            {
                m_propagation_image_sv = value;
                this.Invalidate();
            }
        }

        public float Zoom
        {
            get { return m_zoom; }
            set
            {
                // Negative, zero and tiny values are raised to 1e-5, so the matrix inversions and
                // divisions by the zoom elsewhere stay finite.
                if (value < 0.0f || value < (float)1.0e-5)
                    value = (float)1.0e-5;
                m_zoom = value;
                this.AdjustAutoScrollMinSize();
                // When this control sits in a Panel inside a DisplayBoxDecorator, the decorator is
                // given the new zoom so the two stay in step.
                Panel panel = Parent as Panel;
                if (panel != null)
                {
                    DisplayBoxDecorator decorator = panel.Parent as DisplayBoxDecorator;
                    if (decorator != null)
                    {
                        decorator.Zoom = m_zoom;
                    }
                }
                this.Invalidate();
            }
        }

        /// <summary>
        /// None of the show_* setters invalidate the control, so a caller has to trigger a repaint
        /// before a change becomes visible.
        /// </summary>
        public bool show_cursor
        {
            get { return show_cursor_v; }
            set { show_cursor_v = value; }
        }

        public bool show_grid
        {
            get { return show_grid_v; }
            set { show_grid_v = value; }
        }

        public bool show_drawing
        {
            get { return show_drawing_v; }
            set { show_drawing_v = value; }
        }

        public bool show_floorplan_image
        {
            get { return show_floorplan_image_v; }
            set { show_floorplan_image_v = value; }
        }

        public bool show_propagation_image
        {
            get { return show_propagation_image_v; }
            set { show_propagation_image_v = value; }
        }

        public bool show_zones
        {
            get { return show_zones_v; }
            set { show_zones_v = value; }
        }

        public bool show_ap
        {
            get { return show_ap_v; }
            set { show_ap_v = value; }
        }

        public bool show_survey
        {
            get { return show_survey_v; }
            set { show_survey_v = value; }
        }

        public PresenterBase Presenter
        {
            get { return theControlPresenter; }
            set { theControlPresenter = value; }
        }

        /// <summary>
        /// The scrollable area is the zoomed image size. For example, a 1000x800 image at zoom 0.5
        /// gives 500x400. Without an image, the control's own size is used, so no scrollbars
        /// appear.
        /// </summary>
        private void AdjustAutoScrollMinSize()
        {
            if (m_floorplan_image == null)
                AutoScrollMinSize = this.Size;
            else
                AutoScrollMinSize = new Size((int) (m_floorplan_image.Width * m_zoom + 0),
                                             (int) (m_floorplan_image.Height * m_zoom + 0));
        }

        protected override void OnPaint(PaintEventArgs e)
        {

            // Without a floorplan image, every layer, the grid and the cursor are skipped as well,
            // not just the image.
            if (m_floorplan_image == null)
            {
                base.OnPaintBackground(e);
                return;
            }

            // set coordinate system for scrolling:
            Matrix m = new Matrix(m_zoom, 0, 0, m_zoom, 0, 0);
            // Translate prepends, so the offset is given in model units and is then scaled by the
            // zoom. At zoom 2 with a scroll of -100 pixels, the offset is -50 model units, which
            // comes back to -100 pixels on screen.
            m.Translate(AutoScrollPosition.X / m_zoom, AutoScrollPosition.Y / m_zoom);
            e.Graphics.Transform = m;

            e.Graphics.InterpolationMode = InterpolationMode.HighQualityBilinear;

            // draw image:
            if (show_floorplan_image)
            {
                ColorMatrix colorMatrix = new ColorMatrix();
                // Matrix33 scales the alpha channel, so this value sets the floorplan's opacity.
                colorMatrix.Matrix33 = background_transparency;
                ImageAttributes imgAttributes = new ImageAttributes();
                imgAttributes.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

                e.Graphics.DrawImage(
                    m_floorplan_image,
                    new Rectangle(0, 0, m_floorplan_image.Width, m_floorplan_image.Height),
                    0,
                    0,
                    m_floorplan_image.Width,
                    m_floorplan_image.Height,
                    GraphicsUnit.Pixel,
                    imgAttributes);
            }

            // Propagation images

            if (show_propagation_image)
            {
                // Either image being set opens this block; each case draws only its own image.
                if (m_propagation_image_ap != null || m_propagation_image_sv != null)
                {

                    // The result_transparency fade is only used when the floorplan is shown
                    // underneath. Without the floorplan, the chosen propagation image is drawn
                    // fully opaque.
                    if (show_floorplan_image)
                    {
                        //Color maptrix for result layer transparency 

                        ColorMatrix colorMatrix = new ColorMatrix();
                        colorMatrix.Matrix33 = result_transparency;
                        ImageAttributes imgAttributes = new ImageAttributes();
                        imgAttributes.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

                        switch (PropagationImageMode)
                        {
                            case Mode.AccessPoint:
                                if (m_propagation_image_ap != null)
                                e.Graphics.DrawImage(m_propagation_image_ap,
                                    new Rectangle(0, 0, m_propagation_image_ap.Width, m_propagation_image_ap.Height),
                                    0,
                                    0,
                                    m_propagation_image_ap.Width, m_propagation_image_ap.Height,
                                    GraphicsUnit.Pixel,
                                    imgAttributes);
                                break;

                            case Mode.SuerveyPath:
                                if (m_propagation_image_sv != null)
                                {
                                    e.Graphics.DrawImage(m_propagation_image_sv,
                                        new Rectangle(0, 0, m_propagation_image_sv.Width, m_propagation_image_sv.Height),
                                        0,
                                        0,
                                        m_propagation_image_sv.Width, m_propagation_image_sv.Height,
                                        GraphicsUnit.Pixel,
                                        imgAttributes);
                                }
                                break;

                        }


                    }
                    else
                    {
                        switch (PropagationImageMode)
                        {
                            case Mode.AccessPoint:
                                if (m_propagation_image_ap != null)
                                e.Graphics.DrawImage(m_propagation_image_ap,
                                    new Rectangle(0, 0, m_propagation_image_ap.Width, m_propagation_image_ap.Height),
                                    0,
                                    0,
                                    m_propagation_image_ap.Width, m_propagation_image_ap.Height,
                                    GraphicsUnit.Pixel);
                                break;

                            case Mode.SuerveyPath:
                                if (m_propagation_image_sv != null)
                                {
                                    e.Graphics.DrawImage(m_propagation_image_sv,
                                        new Rectangle(0, 0, m_propagation_image_sv.Width, m_propagation_image_sv.Height),
                                        0,
                                        0,
                                        m_propagation_image_sv.Width, m_propagation_image_sv.Height,
                                        GraphicsUnit.Pixel);
                                }
                                break;
                        }
                    }
                }
            }
            // grid:
            Matrix scroll = new Matrix();
            // The grid and the cursor use this scroll-only transform, so their spacing and size
            // stay in screen pixels whatever the zoom.
            scroll.Translate(AutoScrollPosition.X, AutoScrollPosition.Y);
            Size gridSize = new Size(grid_size, grid_size);

            if (show_grid)
            {
                // The rectangle is widened by the scroll offset, which is negative, so that after
                // translation it still covers the whole visible client area.
                Rectangle screen = new Rectangle(0, 0, ClientRectangle.Width - AutoScrollPosition.X, ClientRectangle.Height - AutoScrollPosition.Y);
                e.Graphics.Transform = scroll;
                ControlPaint.DrawGrid(e.Graphics, screen, gridSize, Color.Blue);

            }

            // draw drawing:
            if (show_drawing)
            {
                // Each layer sets the zoom-and-scroll transform again, because the grid may have
                // switched the Graphics to the scroll-only transform.
                e.Graphics.Transform = m;
                floorplan_drawing.Draw(e.Graphics);
            }


            //draw zone

            if (show_zones)
            {
                e.Graphics.Transform = m;
                zone_drawing.Draw(e.Graphics);
            }
            // draw ap
            if (show_ap)
            {
                e.Graphics.Transform = m;
                ap_drawing.Draw(e.Graphics);
            }

            // draw survey
            if (show_survey)
            {
                e.Graphics.Transform = m;
                surveypath_drawing.Draw(e.Graphics);
            }


            //Draw circle zone for Result map and legend table values 

            if (show_circle)
            {
                // No transform is set for the circle, result and legend layers. They draw with
                // whatever transform the earlier steps left in place: the zoom matrix after any
                // visible layer, or the scroll-only matrix if only the grid ran.
                circle_drawing.Draw(e.Graphics);
                res_layer.Draw(e.Graphics);

            }

            //Draw Legend table 

            if (show_lt && lt_drawing != null)
            {
                lt_drawing.Draw(e.Graphics);
            }
            // draw cursor:
            if (show_cursor)
            {
                int x = m_cursor_position.X;
                int y = m_cursor_position.Y;

                e.Graphics.Transform = scroll;
                Pen cursorPen = new Pen(Color.Blue, 1);
                // The cursor is a square of side twice m_cursor_radius, centred on the snapped
                // position; with the default radius of 5 it is 10 pixels wide.
                Point point = new Point(x - m_cursor_radius, y - m_cursor_radius);
                Rectangle r = new Rectangle(point, new Size(m_cursor_radius * 2, m_cursor_radius * 2));
                e.Graphics.DrawRectangle(cursorPen, r);
                cursorPen.Dispose();
            }

        }

        public DisplayBox()
        {
            m_zoom = 1.0f;
            grid_size = 10;
            m_cursor_radius = 5;
            grid_snap = true;
            m_cursor_position = new Point(0, 0);
            show_circle = true;
            show_lt = true;

            //Transparent parameters for result layer and image

            result_transparency = 0.7f;
            background_transparency = 1.0f;

            // UserPaint with AllPaintingInWmPaint and DoubleBuffer lets OnPaint draw everything
            // off screen without a separate background erase. ResizeRedraw repaints the control
            // whenever it is resized.
            SetStyle
                (
                    ControlStyles.UserPaint |
                    ControlStyles.ResizeRedraw |
                    ControlStyles.AllPaintingInWmPaint |
                    ControlStyles.DoubleBuffer
                    , true);
            AutoScroll = true;
            show_cursor = false;
            show_grid = true;
            show_floorplan_image = true;
            show_propagation_image = true;
            show_drawing = true;
            show_zones = true;
            show_ap = true;
            show_survey = true;
            // Only these three layers are created here; the floorplan, AP, zone and survey layers
            // are assigned from outside.
            circle_drawing = new DrawingLayer();
            res_layer = new DrawingLayer();
            lt_drawing = new DrawingLayer();
        }

        public void Zoom2Fit()
        {
            // The smaller ratio makes the whole image fit. A client area of 800x600 with a
            // 1600x900 image gives 0.5 and 0.667, so the zoom becomes 0.5.
            if (FloorplanImage != null)
            {
                double ratioX = (double)this.ClientRectangle.Width / (double)this.FloorplanImage.Width;
                double ratioY = (double)this.ClientRectangle.Height / (double)this.FloorplanImage.Height;
                this.Zoom = (float)Math.Min(ratioX, ratioY);
            }
        }

        public void update_cursor(int x, int y)
        {
            // The scroll offset is removed only in whole grid steps, which keeps the snapped
            // position on grid lines that are still aligned with the screen.
            x -= AutoScrollPosition.X/grid_size*grid_size;
            y -= AutoScrollPosition.Y/grid_size*grid_size;

            Size cursor = new Size(grid_size + 1, grid_size + 1);
            // This rectangle covers the cursor's old location, so invalidating it erases the
            // previous square before the position moves.
            Point point = new Point(m_cursor_position.X - (grid_size/2), m_cursor_position.Y - grid_size/2);
            point.X += AutoScrollPosition.X;
            point.Y += AutoScrollPosition.Y;
            Rectangle r = new Rectangle(point, cursor);
            if (show_cursor)
            {
                this.Invalidate(r);
            }
            if (grid_snap)
            {
                // Snapping rounds to the nearest grid line, and an exact half step rounds down.
                // With a grid of 10, x=27 has remainder 7, which is above 5, so it becomes 30;
                // x=25 has remainder 5, so it becomes 20.
                int x_key = (x/grid_size)*grid_size;
                int y_key = (y/grid_size)*grid_size;
                int x_dif = x%grid_size;
                int y_dif = y%grid_size;
                x = x_dif > grid_size/2 ? x_key + grid_size : x_key;
                y = y_dif > grid_size/2 ? y_key + grid_size : y_key;
            }
            m_cursor_position.X = x;
            m_cursor_position.Y = y;

            point = new Point(m_cursor_position.X - grid_size/2, m_cursor_position.Y - grid_size/2);
            point.X += AutoScrollPosition.X;
            point.Y += AutoScrollPosition.Y;
            r = new Rectangle(point, cursor);
            if (show_cursor)
            {
                this.Invalidate(r);
            }

            // While the mouse is pressed, the snapped position is divided by the zoom and passed
            // to the main form in model coordinates, and the whole control is repainted.
            if (Session.Instance.MainForm.IsMousePressed())
            {
                Matrix m = new Matrix(m_zoom, 0, 0, m_zoom, 0, 0);
                m.Invert();
                Point[] p = new Point[] {new Point(m_cursor_position.X, m_cursor_position.Y)};
                m.TransformPoints(p);

                Session.Instance.MainForm.UpdateCursor(p[0]);
                this.Invalidate();
            }
        }

        /// <summary>
        /// Floorplan objects
        /// </summary>
        /// <param name="theObject"></param>
        public void AddObject(DrawingObject theObject)
        {
            // convert into model coordinates:
            Matrix m = new Matrix(m_zoom, 0, 0, m_zoom, 0, 0);
            // Inverting the zoom-only matrix divides the cursor position by the zoom. Scroll has
            // already been taken out in update_cursor, so it is not applied again here.
            m.Invert();
            Point[] p = new Point[] {new Point(m_cursor_position.X, m_cursor_position.Y)};
            m.TransformPoints(p);
            theObject.reset_location(p[0]);

            // lock and add:
            lock (floorplan_drawing.m_objects)
            {
                this.floorplan_drawing.AddObject(theObject);
            }
            this.Invalidate();
        }

        public void AddObjectPoint(DrawingObject theObject)
        {
            // convert into model coordinates:
            Matrix m = new Matrix(m_zoom, 0, 0, m_zoom, 0, 0);
            m.Invert();
            Point[] p = new Point[] {new Point(m_cursor_position.X, m_cursor_position.Y)};
            m.TransformPoints(p);
            // Unlike the other Add methods, this one appends the cursor point to an existing
            // object instead of moving the object to it.
            theObject.add_location(p[0]);
            this.Invalidate();
        }

        public void UndoLastFloorplanObject()
        {
            floorplan_drawing.UndoLast();
            this.Invalidate();
        }

        public void ClearFloorplanObjects()
        {
            // The list is emptied directly, so nothing remains for UndoLast to step back through.
            floorplan_drawing.m_objects.Clear();
            this.Invalidate();
        }

        // AP
        public void UndoLastAccessPointObject()
        {
            ap_drawing.UndoLast();
            this.Invalidate();
        }

        public void ClearAccessPointObjects()
        {
            ap_drawing.Objects.Clear();
            this.Invalidate();
        }

        /// <summary>
        /// Zone
        /// </summary>
        public void UndoLastZoneObject()
        {
            zone_drawing.UndoLast();
            this.Invalidate();
        }

        public void ClearZoneObjects()
        {
            zone_drawing.m_objects.Clear();
            this.Invalidate();
        }

        public void AddZoneObject(DrawingObject theObject)
        {
            // convert into model coordinates:
            Matrix m = new Matrix(m_zoom, 0, 0, m_zoom, 0, 0);
            m.Invert();
            Point[] p = new Point[] { new Point(m_cursor_position.X, m_cursor_position.Y) };
            m.TransformPoints(p);
            theObject.reset_location(p[0]);

            zone_drawing.AddObject(theObject);
            this.Invalidate();
        }
        public void AddAPObject(DrawingObject theObject)
        {
            // convert into model coordinates:
            Matrix m = new Matrix(m_zoom, 0, 0, m_zoom, 0, 0);
            m.Invert();
            Point[] p = new Point[] { new Point(m_cursor_position.X, m_cursor_position.Y) };
            m.TransformPoints(p);
            theObject.reset_location(p[0]);

            // lock and add:
            lock (ap_drawing.Objects)
            {
                this.ap_drawing.AddObject(theObject);
            }
            this.Invalidate();
        }

        /// <summary>
        /// Survey objects
        /// </summary>
        /// <param name="theObject"></param>
        public void AddSurveyPathObject(DrawingObject theObject)
        {
            // convert into model coordinates:
            Matrix m = new Matrix(m_zoom, 0, 0, m_zoom, 0, 0);
            m.Invert();
            Point[] p = new Point[] { new Point(m_cursor_position.X, m_cursor_position.Y) };
            m.TransformPoints(p);
            theObject.reset_location(p[0]);

            surveypath_drawing.AddObject(theObject);
            this.Invalidate();
        }

        public DrawingObject GetAPHitObject(int x, int y)
        {
            Matrix m = new Matrix(m_zoom, 0, 0, m_zoom, 0, 0);
            // Built exactly like the paint matrix, so shapes defined in model coordinates line up
            // with the mouse position given in client pixels.
            m.Translate(AutoScrollPosition.X / m_zoom, AutoScrollPosition.Y / m_zoom);

            foreach (AccessPoint ap in ap_drawing.get_ap_devices())
            {
                // The hit circle is 16 model units wide and is scaled along with the zoom. At zoom
                // 2, an AP at (50,50) reacts to a screen circle from 84 to 116 pixels on each
                // axis, before the scroll offset is added.
                int diameter = 16;
                int radius = diameter / 2;
                int sx = ap.p.X - radius;
                int sy = ap.p.Y - radius;
                GraphicsPath path = new GraphicsPath();
                Point point = new Point(sx, sy);
                Rectangle r = new Rectangle(point, new Size(diameter, diameter));
                path.AddEllipse(r);
                path.Transform(m);
                if (path.IsVisible(x, y))
                {
                    // The first AP in the layer's order that contains the point wins; null means
                    // nothing was hit.
                    return ap;
                }
            }
            return null;
        }

        public Point GetCoverageSurveyHitPoint(int x, int y)
        {

            Matrix m = new Matrix(m_zoom, 0, 0, m_zoom, 0, 0);
            m.Translate(AutoScrollPosition.X / m_zoom, AutoScrollPosition.Y / m_zoom);

            // Every object in the survey layer is cast to SurveyPathDrawObj, so the layer must
            // hold only that type.
            foreach (SurveyPathDrawObj svo in this.surveypath_drawing.m_objects)
            {
                int diameter = 16;
                int radius = diameter / 2;
                foreach (Point pnt in svo.points)
                {
                    int sx = pnt.X - radius;
                    int sy = pnt.Y - radius;
                    GraphicsPath path = new GraphicsPath();
                    Point point = new Point(sx, sy);
                    Rectangle r = new Rectangle(point, new Size(diameter, diameter));
                    path.AddEllipse(r);
                    path.Transform(m);
                    if (path.IsVisible(x, y))
                    {
                        return pnt;
                    }
                }
            }
            // (-1,-1) is returned as the "no hit" result, since a Point cannot be null.
            return new Point(-1, -1);
        }

        public DrawingObject GetObstructionHitObject(int x, int y)
        {

            Matrix m = new Matrix(m_zoom, 0, 0, m_zoom, 0, 0);
            m.Translate(AutoScrollPosition.X / m_zoom, AutoScrollPosition.Y / m_zoom);
            // reverse order
            for (int i = floorplan_drawing.m_objects.Count - 1; i >= 0; i--)
            {
                // The result of the cast is used without a null check, so every object in this
                // layer is expected to be an Obstruction.
                Obstruction obj = floorplan_drawing.m_objects[i] as Obstruction;
                using (Pen pen = new Pen(Color.AliceBlue, 4))
                using (GraphicsPath path = new GraphicsPath())
                {
                    path.AddLine(obj.StartPoint, obj.EndPoint);
                    path.Transform(m);
                    // The path is already in screen coordinates, so the 4-pixel pen gives a hit
                    // tolerance of about 4 screen pixels along the line at any zoom. The pen is
                    // only used for this width.
                    if (path.IsOutlineVisible(x, y, pen))
                    {
                        return obj;
                    }
                }
            }
            return null;
        }

        public CoverageZone GetCoverageZoneHitObject(int x, int y)
        {
            Matrix m = new Matrix(m_zoom, 0, 0, m_zoom, 0, 0);
            m.Translate(AutoScrollPosition.X / m_zoom, AutoScrollPosition.Y / m_zoom);

            CoverageZone hitObj = null;
            CoverageZone obj = null;

            // Zones are checked from newest to oldest, so the topmost overlapping zone is
            // returned.
            for (int i = zone_drawing.m_objects.Count - 1; i >= 0; i--)
            {
                obj = zone_drawing.m_objects[i] as CoverageZone;
                // Zones without points are skipped, because an empty polygon has nothing to test.
                if (obj.num_points == 0) continue;
                Point[] pointArr = (Point[])obj.points.ToArray(typeof(Point));
                GraphicsPath path = new GraphicsPath();

                path.AddPolygon(pointArr);
                path.Transform(m);
                // The transformed vertices are read out before the path is disposed, so the test
                // below works on plain screen-space points.
                PointF[] pointsF = path.PathPoints;
                path.Dispose();

                if (pointInPolygon(new Point(x, y), pointsF))
                {
                    hitObj = obj;
                    break;
                }
            }
            return hitObj;
        }
        /// <summary>
        /// Even-odd ray casting: a horizontal ray is cast to the left of the point, and every
        /// polygon edge it crosses flips the result. An empty array skips the loop and gives false.
        /// </summary>
        public bool pointInPolygon(Point p, PointF[] poly)
        {

            float X = p.X;
            float Y = p.Y;
            int nPointCount = poly.Count();
            // j trails i as the previous vertex and starts at the last one, so the edge that
            // closes the polygon is tested too.
            int i, j = nPointCount - 1;
            bool oddNodes = false;

            for (i = 0; i < nPointCount; i++)
            {
                // The half-open check (< on one end, >= on the other) counts a vertex lying
                // exactly on the ray only once. It also guarantees the two Y values differ, so the
                // division below never divides by zero.
                if ((((poly[i].Y < Y && poly[j].Y >= Y) || (poly[j].Y < Y && poly[i].Y >= Y))))
                {
                    // This is the X where the edge crosses the ray. For the square
                    // (0,0),(10,0),(10,10),(0,10) and the point (5,5), the left edge crosses at 0,
                    // which is below 5 and flips the result; the right edge crosses at 10, which
                    // does not. The result is true.
                    if (poly[i].X + (Y - poly[i].Y) / (poly[j].Y - poly[i].Y) * (poly[j].X - poly[i].X) < X)
                    {
                        oddNodes = !oddNodes;
                    }
                }
                j = i;
            }

            return oddNodes;
        }

    }

    [Serializable()]
    public class DrawingLayer : DrawingLayerBase
    {
        /// <summary>
        /// These display flags are passed to every object's draw_shape; the constructor starts them
        /// at None.
        /// </summary>
        private DrawingObject.DisplayItems dc;

        public DrawingObject.DisplayItems show_items_flags
        {
            get { return dc; }
            set { dc = value; }
        }

        public DrawingLayer()
        {
            // These values are defaults set on the base class for new layers.
            FileExtension = ".fpf";
            show_items_flags = DrawingObject.DisplayItems.None;
            dimension_ppm = 0;
        }

        public void Draw(Graphics g)
        {
            // Only the first element's type is checked. Each element is then cast to DrawingObject
            // by the foreach, so the list must contain only drawing objects.
            if (m_objects.Count > 0 && m_objects[0] is DrawingObject)
            {
                foreach (DrawingObject obj in m_objects)
                {
                    obj.draw_shape(g, show_items_flags);
                }
            }
        }

        public void AddObject(DrawingObject newObject)
        {
            m_objects.Add(newObject);
        }

        /// <summary>
        /// Removes the most recently added object; an empty layer is left unchanged.
        /// </summary>
        public void UndoLast()
        {
            if (m_objects.Count > 0)
            {
                m_objects.RemoveAt(m_objects.Count - 1);
            }
        }

        /// <summary>
        /// The largest X and Y found in the layer. An obstruction contributes only its EndPoint, an
        /// access point its position, and a coverage zone every vertex.
        /// </summary>
        public Point max_extent
        {
            get
            {
                int count = 0;
                double max_x = 0;
                double max_y = 0;
                foreach (DrawingObject dobj in m_objects)
                {
                    if (dobj is Obstruction)
                    {
                        Obstruction o = ((Obstruction)dobj);
                        max_x = Math.Max(o.EndPoint.X, max_x);
                        max_y = Math.Max(o.EndPoint.Y, max_y);
                        // Only obstructions and zones are counted. A layer holding just access
                        // points therefore falls into the count == 0 case below.
                        count++;
                    }
                    else if (dobj is AccessPoint)
                    {
                        AccessPoint ap = ((AccessPoint)dobj);
                        max_x = Math.Max(ap.p.X, max_x);
                        max_y = Math.Max(ap.p.Y, max_y);
                    }
                    else if (dobj is CoverageZone)
                    {
                        CoverageZone cz = ((CoverageZone)dobj);
                        count++;
                        foreach (Point p in cz.points)
                        {
                            max_x = Math.Max(p.X, max_x);
                            max_y = Math.Max(p.Y, max_y);
                        }
                    }
                }
                max_x = Math.Ceiling(max_x);
                max_y = Math.Ceiling(max_y);
                // With nothing but access points, the maximum is tripled. A single AP at (40,25)
                // gives (120,75); an empty layer stays at (0,0).
                if (count == 0)
                {
                    // assume width of room == height
                    max_x = max_x*3;
                    max_y = max_y*3;
                }
                return new Point((int) max_x, (int) max_y);
            }
        }

        /// <summary>
        /// Each object scales its own points, so every stored coordinate in the layer is multiplied
        /// by ScaleFactor.
        /// </summary>
        public void ScaleBy(double ScaleFactor)
        {
            foreach (DrawingObject dobj in m_objects)
            {
                dobj.ScalePoints(ScaleFactor);
            }
        }
    }
}
