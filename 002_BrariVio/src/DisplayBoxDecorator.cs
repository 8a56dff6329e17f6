/*
 * Wraps a DisplayBox in a control that can show a top ruler and a left ruler, each drawn on a flat
 * button, with a corner button filling the gap between them. ShowRuler rebuilds the
 * TableLayoutPanel either as a 2×2 grid with the rulers or as a single cell holding only the
 * display box. RulerRenderer draws each ruler once into a cached bitmap as long as the zoomed
 * floor-plan image. Painting then copies the slice that starts at the current scroll offset, so
 * scrolling only needs an Invalidate. Changing Zoom, Dimension_PPM or EnumDisplayUnits disposes
 * the cached bitmaps, and the next paint draws them again with the new settings.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using Ruler;

namespace BrariVio
{
    public class DisplayBoxDecorator:Control
    {
        #region Class Properties
        /// <summary>
        /// Nominal screen length in pixels of one major ruler tick before its label value is
        /// rounded; ProcessRuleSettings works from it.
        /// </summary>
        private const double ReferencePixels = 50.0;
        private const double METERS_TO_FEET = 3.2808399;
        private bool isRuleVisible;
        private RulerRenderer m_ruler;
        private Bitmap bmpToRight;
        private Bitmap bmpToBottom;
        /// <summary>
        /// Horizontal scroll offset, in pixels, at which the top ruler (btnToBottom) starts copying
        /// from bmpToBottom.
        /// </summary>
        private int bmpToRightDisplacement;
        /// <summary>
        /// Vertical scroll offset used by the left ruler (btnToRight) as the top of its slice of
        /// bmpToRight.
        /// </summary>
        private int bmpToBottomDisplacement;
        /// <summary>
        /// Bitmap sizes for the left and top rulers: 45 and 40 pixels thick, and as long as the
        /// zoomed image. They stay zero until ProcessSizeSettings sees an image, and until then
        /// both paint handlers return without drawing.
        /// </summary>
        private Size sButtonToRightSize;
        private Size sButtonToBottomSize;
        private Button btnToBottom;
        private Button btnToRight;
        private DisplayBox displayBox;
        private Button btnCornerButton;
        private TableLayoutPanel tableLayoutPanel;
        /// <summary>
        /// Factor applied to the floor-plan image size when sizing the rulers; 1.0 until Zoom is
        /// set.
        /// </summary>
        private float zoomScale;
        /// <summary>
        /// Pixels per meter of the floor plan; 0 leaves both rulers blank.
        /// </summary>
        private double dimension_PPM;
        private MeasureLine.DisplayUnits enumDispUnits;
        public float Zoom
        {
            get { return zoomScale; }
            // Changing the zoom resizes the ruler buttons and drops both cached bitmaps so they
            // are redrawn at the new size; while the rulers are hidden only the renderer scale is
            // changed, and showing them again does the rest.
            set 
            {
                zoomScale = value;
                m_ruler.SetScale(zoomScale);
                if (isRuleVisible)
                {
                    ProcessSizeSettings();
                    ProcessRulerDivisionsbyZoom();

                    DropRulerImages();

                    btnToRight.Invalidate();
                    btnToBottom.Invalidate();
                }
            }
        }
        /// <summary>
        /// Only the bitmaps are dropped here, because ruler length depends on zoom and image size,
        /// not on this scale, so the button sizes stay as they are.
        /// </summary>
        public double Dimension_PPM
        {
            get { return dimension_PPM; }
            set 
            { 
                dimension_PPM = value;                
                DropRulerImages();
                btnToRight.Invalidate();
                btnToBottom.Invalidate();            
            }
        }
        /// <summary>
        /// The units reach both the renderer and the feet conversion in ProcessRuleSettings, so the
        /// cached bitmaps have to be rebuilt.
        /// </summary>
        public MeasureLine.DisplayUnits EnumDisplayUnits
        {
            get { return enumDispUnits; }
            set
            {
                enumDispUnits = value;
                m_ruler.SetUnits(value);
                DropRulerImages();
                btnToRight.Invalidate();
                btnToBottom.Invalidate(); 
            }
        }    
        /// <summary>
        /// Gives callers the inner display box; this class reads its FloorplanImage, client size
        /// and scroll position.
        /// </summary>
        public DisplayBox DisplayBoxCtrl
        {
            get { return displayBox; }
        }
        #endregion

        #region Ctor
        public DisplayBoxDecorator()
        {
            this.zoomScale = 1.0f;
            // set up the ruler
            this.m_ruler = new RulerRenderer();
            // SetupPanel has to run before the handlers below are attached, because it creates the
            // buttons they hook.
            this.SetupPanel();
            this.btnToBottom.Paint += new PaintEventHandler(this.btnToBottom_Paint);
            this.btnToRight.Paint += new PaintEventHandler(this.btnToRight_Paint);
            this.btnToBottom.MouseUp += delegate(object s, MouseEventArgs e) { if (RulerMouseUp != null) RulerMouseUp(s, e); };
            this.btnToRight.MouseUp += delegate(object s, MouseEventArgs e) { if (RulerMouseUp != null) RulerMouseUp(s, e); };
            // A zero scale keeps both rulers blank until Dimension_PPM is set.
            this.dimension_PPM = 0;
            this.enumDispUnits = MeasureLine.DisplayUnits.English;
            // lay out the display box without the rulers. They only show when ShowRuler(true) is called
            this.ShowRuler(false);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Raised for a mouse-up on either ruler button, with that button as the sender.
        /// </summary>
        public event MouseEventHandler RulerMouseUp;

        // The rulers start again at the plan's current scroll position (a scroll made in code raises no Scroll).
        public void AlignRulerStart()
        {
            // AutoScrollPosition reads as negative once scrolled, so it is negated to match the
            // positive NewValue that displayBox_Scroll stores.
            this.bmpToRightDisplacement = -this.displayBox.AutoScrollPosition.X;
            this.bmpToBottomDisplacement = -this.displayBox.AutoScrollPosition.Y;
            this.btnToBottom.Invalidate();
            this.btnToRight.Invalidate();
        }

        // Disposes the cached ruler bitmaps; the next paint draws them again.
        private void DropRulerImages()
        {
            if (bmpToBottom != null) bmpToBottom.Dispose();
            if (bmpToRight != null) bmpToRight.Dispose();
            bmpToBottom = null;
            bmpToRight = null;
        }

        /// <summary>
        /// Creates the three buttons, the display box and the table; the table stays empty until
        /// ShowRuler fills it.
        /// </summary>
        private void SetupPanel()
        {
            // add all the components to the Ruler UserControl
            this.btnToRight = new System.Windows.Forms.Button();
            this.btnToBottom = new System.Windows.Forms.Button();
            this.btnCornerButton = new System.Windows.Forms.Button();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.displayBox = new BrariVio.DisplayBox();
            // Left button 
            this.btnToRight.BackColor = SystemColors.GradientInactiveCaption;
            this.btnToRight.FlatStyle = FlatStyle.Flat;
            this.btnToRight.Name = "btnToRight";
            this.btnToRight.Size = new Size(45, 385);
            // Top button 
            this.btnToBottom.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.btnToBottom.FlatStyle = FlatStyle.Flat;
            this.btnToBottom.Name = "btnToBottom";
            this.btnToBottom.Size = new System.Drawing.Size(340, 40);
            // Corner button
            this.btnCornerButton.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.btnCornerButton.FlatStyle = FlatStyle.Flat;
            this.btnCornerButton.Name = "btnCornerButton";
            this.btnCornerButton.Size = new System.Drawing.Size(39, 39);
            // Display box is virtual container ot draw bitmap
            this.displayBox.AutoScroll = true;
            this.displayBox.Name = "displayBox";
            this.displayBox.Size = new System.Drawing.Size(1331, 522);
            this.displayBox.Dock = System.Windows.Forms.DockStyle.Fill;
            // Lets the ruler slices follow scrolling done by the user.
            this.displayBox.Scroll += new System.Windows.Forms.ScrollEventHandler(this.displayBox_Scroll);
            // Table layout panel for seting up this user control
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Controls.Add(this.tableLayoutPanel);
        }

        /// <summary>
        /// The flag also decides whether a Zoom change resizes and redraws the rulers.
        /// </summary>
        public void ShowRuler(bool bShow)
        {
            if (bShow)
            {
                this.isRuleVisible = true;
                this.PrepareRulerLayout();
                return;
            }
            this.isRuleVisible = false;
            this.RemoveRulerLayout();                        
        }

        /// <summary>
        /// Sizes and divisions are recomputed and the bitmaps dropped first, since the zoom may
        /// have changed while the rulers were hidden. Clearing the controls and styles makes a
        /// repeated call rebuild the grid instead of adding to it.
        /// </summary>
        private void PrepareRulerLayout()
        {
            this.ProcessSizeSettings();
            this.ProcessRulerDivisionsbyZoom();
            this.DropRulerImages();
            this.tableLayoutPanel.Controls.Clear();
            this.tableLayoutPanel.ColumnStyles.Clear();
            this.tableLayoutPanel.RowStyles.Clear();
            this.tableLayoutPanel.ColumnCount = 2;
            // Column 0 is 45 px and row 0 is 40 px, matching the left ruler's bitmap width and the
            // top ruler's height; the display box takes the rest.
            this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 45));
            this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            this.tableLayoutPanel.RowCount = 2;
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 40));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            // Cells as (column, row): top ruler at (1,0), corner at (0,0), left ruler at (0,1),
            // display box at (1,1).
            this.tableLayoutPanel.Controls.Add(this.btnToBottom, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.btnCornerButton, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.btnToRight, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.displayBox, 1, 1);
           
        }

        /// <summary>
        /// Puts the display box alone in a single-cell table; the buttons are kept and
        /// PrepareRulerLayout reattaches them.
        /// </summary>
        private void RemoveRulerLayout()
        {
            this.tableLayoutPanel.Controls.Clear();
            this.tableLayoutPanel.ColumnStyles.Clear();
            this.tableLayoutPanel.RowStyles.Clear();
            this.tableLayoutPanel.ColumnCount = 1;
            this.tableLayoutPanel.RowCount = 1;
            this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 500));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 500));            
            this.tableLayoutPanel.Controls.Add(this.displayBox, 0, 0);
         
        }

        #region Button Events
        private void btnToBottom_Paint(object sender, PaintEventArgs e)
        {
            // With no pixels-per-meter scale, or no image to size it from, the ruler is left blank;
            // this also avoids dividing by zero in ProcessRuleSettings.
            if (0 == this.Dimension_PPM || 0 == sButtonToBottomSize.Width)
                return;

            Graphics g = null;
            if (bmpToBottom == null)
            {
                // Cached bitmap as wide as the zoomed image.
                this.bmpToBottom = new Bitmap(sButtonToBottomSize.Width, sButtonToBottomSize.Height);
                g = Graphics.FromImage(this.bmpToBottom);
                try
                {
                    // The background uses the button's own colour so the bitmap blends with the
                    // button face.
                    g.FillRectangle(new SolidBrush(btnToBottom.BackColor), 0, 0, this.bmpToBottom.Width, this.bmpToBottom.Height);
                    int labelStep, majorTickPixels;
                    // The label step and tick spacing are worked out on each rebuild, so a changed
                    // scale or unit takes effect here.
                    ProcessRuleSettings(out labelStep, out majorTickPixels);
                    m_ruler.DrawHorizontalRuler(g, this.bmpToBottom.Width, labelStep, majorTickPixels);
                }
                catch (Exception)
                {
                }
                finally { g.Dispose(); }
            }

            try
            {
                // The slice starts at the horizontal scroll offset and is as wide as the display
                // box's client area. For example, scrolled 300 px with a 600 px wide view, image
                // columns 300–899 are drawn at x = 0 and line up with the visible part of the
                // plan.
                Rectangle rect = new Rectangle(bmpToRightDisplacement, 0, displayBox.ClientRectangle.Width, 40);
                e.Graphics.DrawImage(this.bmpToBottom, 0, 0, rect, GraphicsUnit.Pixel);
            }
            catch (Exception)
            {
            }
        }

        private void btnToRight_Paint(object sender, PaintEventArgs e)
        {
            if (0 == this.Dimension_PPM || 0 == sButtonToRightSize.Height)
                return;

            Graphics g = null;
            if (bmpToRight == null)
            {
                // The left ruler's bitmap is 45 px wide and as tall as the zoomed image.
                this.bmpToRight = new Bitmap(sButtonToRightSize.Width, sButtonToRightSize.Height);
                g = Graphics.FromImage(this.bmpToRight);
                try
                {
                    g.FillRectangle(new SolidBrush(btnToRight.BackColor), 0, 0, this.bmpToRight.Width, this.bmpToRight.Height);
                    int labelStep, majorTickPixels;
                    ProcessRuleSettings(out labelStep, out majorTickPixels);
                    m_ruler.DrawVerticalRuler(g, this.bmpToRight.Height, labelStep, majorTickPixels);
                }
                catch (Exception)
                {
                }
                finally { g.Dispose(); }
            }

            try
            {
                // Same slicing, vertically: the slice starts at the vertical scroll offset and
                // spans the display box's client height.
                Rectangle rect = new Rectangle(0, bmpToBottomDisplacement, 45, displayBox.ClientRectangle.Height);
                e.Graphics.DrawImage(this.bmpToRight, 0, 0, rect, GraphicsUnit.Pixel);
            }
            catch (Exception)
            {
            }
        }
        #endregion

        /// <summary>
        /// Ruler lengths follow the zoomed image. For example, an 800×600 image at Zoom 1.5 gives a
        /// 1200×40 top ruler and a 45×900 left ruler. The cast truncates, and with no image the
        /// previous sizes are kept.
        /// </summary>
        private void ProcessSizeSettings()
        {
            // gets the size of the image by converting from float to int
            if(this.displayBox.FloorplanImage != null)
            {
                int width = (int)(this.displayBox.FloorplanImage.Width * this.zoomScale + 0.0f);
                int height = (int)(this.displayBox.FloorplanImage.Height * this.zoomScale + 0.0f);

                sButtonToRightSize = new Size(45, height);
                sButtonToBottomSize = new Size(width, 40);
                this.btnToBottom.Width = width;
                this.btnToRight.Height = height;
            }
        }

        /// <summary>
        /// Label value per major tick = 50 px / pixels-per-meter, converted to feet for English
        /// units and rounded to a whole unit of at least 1; the tick spacing is that length in
        /// pixels. E.g. 20 ppm gives 2.5 m, which Convert.ToInt32 (banker's rounding) makes 2, so
        /// ticks are 40 px apart; 30 ppm gives 2 m every 60 px.
        /// </summary>
        private void ProcessRuleSettings(out int majorDivisionDimension, out int majorDivisionDimension_Sizes)
        {
            // computes the distance covered by a major division marking on the ruler and the pixel spacing of the major divisions
            double majorTickLength = ReferencePixels / this.Dimension_PPM;
            // convert from meters to feet if we are using english units
            if (EnumDisplayUnits == MeasureLine.DisplayUnits.English)
                majorTickLength *= METERS_TO_FEET;
            // Max keeps the label step at 1 or more when the tick length rounds to 0; e.g. 200 ppm
            // in metric gives 0.25 m → 0 → 1.
            majorDivisionDimension = Math.Max(1, Convert.ToInt32(majorTickLength));
            // The spacing is the pixel length of labelStep units. Continuing 200 ppm metric gives
            // 50·1/0.25 = 200 px. English at 20 ppm gives 2.5 m → 8.2 ft → 8, and 400/8.2 ≈ 48.8 →
            // 49 px.
            majorDivisionDimension_Sizes = Convert.ToInt32(ReferencePixels * majorDivisionDimension / majorTickLength);
        }

        /// <summary>
        /// Uses 4 subdivisions when either zoomed dimension is under 600 px, else 10; e.g. 1200×900
        /// gives 10 and 1200×500 gives 4. It reads the sizes set by ProcessSizeSettings, so it must
        /// run after it.
        /// </summary>
        private void ProcessRulerDivisionsbyZoom()
        {            
            if (this.sButtonToRightSize.Height < 600 || this.sButtonToBottomSize.Width < 600)
            {
                this.m_ruler.Divisions = 4;
            }
            else
            {
                this.m_ruler.Divisions = 10;
            }
           
        }
        
        /// <summary>
        /// NewValue is the new scroll position. A vertical scroll moves the left ruler, and a
        /// horizontal one moves the top ruler.
        /// </summary>
        private void displayBox_Scroll(object sender, ScrollEventArgs e)
        {
            if (e.ScrollOrientation == ScrollOrientation.VerticalScroll)
            {
                this.bmpToBottomDisplacement = e.NewValue;
                this.btnToRight.Invalidate();
            }
            else
            {
                this.bmpToRightDisplacement = e.NewValue;
                this.btnToBottom.Invalidate();
            }
        }
        #endregion
    }
}
