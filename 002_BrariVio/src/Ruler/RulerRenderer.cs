/*
 * Draws measurement rulers and frames a picture with them: a top ruler 40 pixels high and a left
 * ruler 45 pixels wide. ComposeRulerImage asks a callback for the label step and the pixel
 * distance between major ticks, then resets the zoom to 1. It renders each ruler on its own bitmap
 * through DrawHorizontalRuler or DrawVerticalRuler and copies both rulers and the picture into one
 * new bitmap. Both draw methods share Divisions, the zoom factor and the display units. The units
 * choose the letter of the unit sign, and ProcessMeasureForZoom moves every tick position by the
 * zoom.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Ruler
{
    internal class RulerRenderer
    {
        /// <summary>
        /// Number of minor steps between major ticks; the default of 4 gives a half mark and two
        /// quarter marks.
        /// </summary>
        private int m_numberOfDivisionsPerUnit = 4;
        /// <summary>
        /// A zoom factor of 1 leaves positions unchanged; ProcessMeasureForZoom multiplies
        /// positions by this value.
        /// </summary>
        private float m_rulerScale = 1.0F;
        private BrariVio.MeasureLine.DisplayUnits m_displayUnits = BrariVio.MeasureLine.DisplayUnits.English;
        [System.ComponentModel.Category("Ruler")]
        [System.ComponentModel.Description("sets number of divisions - how granualr a single unit is devided. Higer Zoom - 10, lower zoom - 4")]
        public int Divisions
        {
            get { return m_numberOfDivisionsPerUnit; }
            set { m_numberOfDivisionsPerUnit = value; }
        }
        public float GetScale()//Zoom
        {
            return this.m_rulerScale;
        }
        public void SetScale(float value)//Zoom
        {
            this.m_rulerScale = value;
        }
        public BrariVio.MeasureLine.DisplayUnits GetUnits()
        {
            return m_displayUnits;
        }
        public void SetUnits(BrariVio.MeasureLine.DisplayUnits value)
        {
            m_displayUnits = value;
        }

        /// <summary>
        /// Draws the bottom ruler. 
        /// </summary>
        /// <param name="g">The Graphics object.</param>
        /// <param name="width">The width of the ruler.</param>
        public void DrawHorizontalRuler(Graphics g, int width, int labelStep, int majorTickPixels)
        {
            // Spacing of minor ticks in unzoomed pixels; with 50 and 4 divisions it is 12.5.
            double markSize = (double)majorTickPixels / Divisions;
            // Major ticks needed at zoom 1, using integer division: a width of 400 with 50 gives
            // 8. A majorTickPixels of 0 throws DivideByZeroException here.
            int units = width / majorTickPixels;
            if (GetScale() < 1.0F)
            {
                // Below zoom 1 the ticks crowd together, so more are needed to span the width: a
                // scale of 0.5 turns 8 into 16. Above zoom 1 the count is kept, because the loop
                // stops at the edge anyway.
                units = Convert.ToInt32((1.0F / GetScale()) * units);
            }

            Pen pen = new Pen(Color.Black);

            int nPos;
            int subPos;
            int labelValue = 0;

            // draw the unit sign
            drawMeasurementSign(g, false, 15, 10);

            // The <= draws the tick at the last whole unit as well. The method returns as soon as
            // any tick would land at or past the edge, so the label of a unit whose minor ticks
            // overrun the edge is not drawn.
            for (int rulerDivision = 0; rulerDivision <= units; rulerDivision++)
            {
                int div = majorTickPixels * rulerDivision;
                nPos = ProcessMeasureForZoom(div);
                if (nPos >= width)
                    return;
                // draw the longest line
                g.DrawLine(pen, new Point(nPos, 0), new Point(nPos, 15));

                for (int div2 = 1; div2 <= Divisions - 1; div2++)
                {
                    // Minor offsets are truncated before the zoom is applied. With markSize 12.5
                    // they fall 12, 25 and 37 pixels past the major tick.
                    int subDiv = (int)(markSize * div2) + div;
                    subPos = ProcessMeasureForZoom(subDiv);
                    if (subPos >= width)
                        return;

                    // Even sub-ticks are 10 pixels long and odd ones 5. With 4 divisions, the tick
                    // at div2 2 is the half mark and the ticks at 1 and 3 are the quarter marks.
                    if (div2 % 2 == 0)
                        g.DrawLine(pen, new Point(subPos, 0), new Point(subPos, 10));
                    else
                        g.DrawLine(pen, new Point(subPos, 0), new Point(subPos, 5));
                }

                // The label goes just below the ticks, at the major tick's x. Labels count up from
                // 0 in steps of labelStep, so a step of 10 reads 0, 10, 20.
                using (Font font = new Font("Arial", 8))
                using (SolidBrush brush = new SolidBrush(Color.Black))
                    g.DrawString(labelValue.ToString(), font, brush, nPos, 20);

                labelValue += labelStep;
            }
        }

        /// <summary>
        /// Draws the left ruler. 
        /// </summary>
        /// <param name="g">The Graphics object.</param>
        /// <param name="height">The height of the ruler.</param>
        public void DrawVerticalRuler(Graphics g, int height, int labelStep, int majorTickPixels)
        {
            double markSize = (double)majorTickPixels / Divisions;
            int units = height / majorTickPixels;
            if (GetScale() < 1.0F)
            {
                units = Convert.ToInt32((1.0F / GetScale()) * units);
            }

            Pen pen = new Pen(Color.Black);

            int nPos;
            int subPos;
            int labelValue = 0;

            // draw the unit sign
            drawMeasurementSign(g, true, 10, 10);

            // Uses the same stepping as the horizontal ruler, turned on its side. Ticks grow
            // leftward from x 40 (15, 10 or 5 pixels long), and labels sit at x 0 on the tick's
            // row.
            for (int rulerDivision = 0; rulerDivision <= units; rulerDivision++)
            {
                int div = majorTickPixels * rulerDivision;
                nPos = ProcessMeasureForZoom(div);
                if (nPos >= height)
                    return;

                // draw the longest line
                g.DrawLine(pen, new Point(40, nPos), new Point(25, nPos));

                for (int div2 = 1; div2 <= Divisions - 1; div2++)
                {
                    int subDiv = (int)(markSize * div2) + div;
                    subPos = ProcessMeasureForZoom(subDiv);
                    if (subPos >= height)
                        return;

                    if (div2 % 2 == 0)
                        g.DrawLine(pen, new Point(40, subPos), new Point(30, subPos));
                    else
                        g.DrawLine(pen, new Point(40, subPos), new Point(35, subPos));
                }

                using (Font font = new Font("Arial", 8))
                using (SolidBrush brush = new SolidBrush(Color.Black))
                    g.DrawString(labelValue.ToString(), font, brush, 0, nPos);
                labelValue += labelStep;
            }
        }

        public Bitmap ComposeRulerImage(Bitmap inputBmp, BrariVio.ProcessRulerSettingsDelegate processRulerSettingsDelegate)
        {
            Size szInputImage = inputBmp.Size;
            // The 40-pixel height and the 45-pixel width below leave room for the 15-pixel major
            // ticks with labels at y 20, and for vertical ticks that start at x 40.
            Size szTopRulerImage = new Size(szInputImage.Width, 40);
            Size szLeftRulerImage = new Size(45, szInputImage.Height);

            int labelStep, majorTickPixels;
            // The callback fills in both values through out parameters before anything is drawn.
            processRulerSettingsDelegate(out labelStep, out majorTickPixels);

            // The zoom is forced to 1 so the composed ticks keep unzoomed spacing. This change
            // stays on the renderer after the call.
            this.SetScale(1.0F);

            Bitmap bmpOut = null;
            Graphics gOut = null;

            Graphics topRulerGraphic = null;
            Bitmap topRulerBmp = null;
            Graphics leftRulerGraphic = null;
            Bitmap leftRulerBmp = null;


            // An exception anywhere in this block is swallowed. The caller then gets null if it
            // came before bmpOut was created, and otherwise a partly drawn bitmap.
            try
            {
                topRulerBmp = new Bitmap(szTopRulerImage.Width, szTopRulerImage.Height);
                topRulerGraphic = Graphics.FromImage(topRulerBmp);
                topRulerGraphic.FillRectangle(new SolidBrush(Color.LightBlue), 0, 0, topRulerBmp.Width, topRulerBmp.Height);
                DrawHorizontalRuler(topRulerGraphic, szTopRulerImage.Width, labelStep, majorTickPixels);
                leftRulerBmp = new Bitmap(szLeftRulerImage.Width, szLeftRulerImage.Height);
                leftRulerGraphic = Graphics.FromImage(leftRulerBmp);
                leftRulerGraphic.FillRectangle(new SolidBrush(Color.LightBlue), 0, 0, leftRulerBmp.Width, leftRulerBmp.Height);
                DrawVerticalRuler(leftRulerGraphic, szLeftRulerImage.Height, labelStep, majorTickPixels);
                // The output grows by the ruler sizes: a 400x300 picture gives 445x340, with the
                // picture placed at (45, 40).
                bmpOut = new Bitmap(szInputImage.Width + szLeftRulerImage.Width, szInputImage.Height + szTopRulerImage.Height);
                gOut = Graphics.FromImage(bmpOut);
                // This fills a 60x55 block at the origin. The picture and the two rulers drawn
                // next cover all of it except the 45x40 corner where the rulers meet.
                gOut.FillRectangle(new SolidBrush(Color.LightBlue), 0, 0, leftRulerBmp.Width + 15, topRulerBmp.Height + 15);
                gOut.DrawImage(inputBmp, szLeftRulerImage.Width, szTopRulerImage.Height, inputBmp.Width, inputBmp.Height);
                Rectangle srcTopRulerRect = new Rectangle(0, 0, szTopRulerImage.Width, szTopRulerImage.Height);
                Rectangle destTopRulerRect = new Rectangle(szLeftRulerImage.Width, 0, szTopRulerImage.Width, szTopRulerImage.Height);
                gOut.DrawImage(topRulerBmp, destTopRulerRect, srcTopRulerRect, GraphicsUnit.Pixel);
                Rectangle srcLeftRulerRect = new Rectangle(0, 0, szLeftRulerImage.Width, szLeftRulerImage.Height);
                Rectangle destLeftRulerRect = new Rectangle(0, szTopRulerImage.Height, szLeftRulerImage.Width, szLeftRulerImage.Height);
                gOut.DrawImage(leftRulerBmp, destLeftRulerRect, srcLeftRulerRect, GraphicsUnit.Pixel);
            }
            catch (Exception)
            {
            }
            finally
            {
                // Only what the try block got to allocate is disposed.
                if (topRulerGraphic != null) topRulerGraphic.Dispose();
                if (leftRulerGraphic != null) leftRulerGraphic.Dispose();
                if (topRulerBmp != null) topRulerBmp.Dispose();
                if (leftRulerBmp != null) leftRulerBmp.Dispose();
                // bmpOut is not disposed here, because it is the result and the caller owns it.
                if (gOut != null) gOut.Dispose();
            }

            return bmpOut;
        }

        /// <summary>
        /// Scales a position by the zoom through a Matrix and keeps only X as whole pixels. With a
        /// scale of 0.5, a position of 100 gives 50.
        /// </summary>
        private int ProcessMeasureForZoom(int measure)
        {
            Point p = new Point(measure, 0);
            Matrix mtrx = new Matrix(m_rulerScale, 0, 0, m_rulerScale, 0, 0);
            Point[] pHolder = { new Point(p.X, p.Y) };
            mtrx.TransformPoints(pHolder);
            return pHolder[0].X;
        }

        /// <summary>
        /// Writes "F" for English units and "M" for any other units, in red. The horizontal ruler
        /// passes (15, 10) and the vertical ruler passes (10, 10).
        /// </summary>
        private void drawMeasurementSign(Graphics g, bool vertCase, int x, int y)
        {
            Font f = new Font("Arial", 9);
            StringFormat fmt = new StringFormat();
            fmt.FormatFlags = System.Drawing.StringFormatFlags.DirectionVertical;
            string disp;
            if (GetUnits() == BrariVio.MeasureLine.DisplayUnits.English)
                disp = "F";
            else
                disp = "M";

            if (vertCase)
            {
                Matrix mtrx = new Matrix();
                // Turns the letter a quarter turn counterclockwise about (x, y) and shifts it, so
                // it reads upward on the left ruler. The identity matrix is then put back so that
                // later ticks are not rotated.
                mtrx.RotateAt(-90, new Point(x, y));
                mtrx.Translate(-40, 0);
                g.Transform = mtrx;
                g.DrawString(disp, f, new System.Drawing.SolidBrush(Color.Red), x, y);
                g.Transform = new Matrix();
            }
            else
            {
                g.DrawString(disp, f, new System.Drawing.SolidBrush(Color.Red), x, y);
            }
        }
    }
}
