using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using CoverageAnalysis;

namespace BrariVio
{
    /// <summary>
    /// A base class for doing signal-level visualizations using a variety of
    /// techniques.
    /// </summary>
    public abstract class SurveyVisualizerBase : ICoverageAnalyzer
    {
        protected ResultMatrix rmatrix;
        protected int rWidth;
        protected int rHeight;
        protected sbyte chart_snr_floor;
        protected sbyte chart_snr_max;
        protected ColorMap[] Colors;

        // the size of the blocks upon which the result - which will simply be 
        // rectangles - will be 'smeared'.
        protected int visual_resolution;

        /// <summary>
        /// Defaults: the floor of -127 dBm counts as no signal and -20 dBm as the top of the
        /// palette; GetHeatMap replaces the floor with its cutoff argument.
        /// </summary>
        public SurveyVisualizerBase(int width, int height)
        {
            chart_snr_floor = -127;
            chart_snr_max = -20;
            visual_resolution = 5;

            CreateColorPalette(0);

            this.rWidth = width;
            this.rHeight = height;

            rmatrix = new ResultMatrix(width, height);
        }

        public Bitmap GetHeatMap(HeatMapType type, List<HMSample> samples, int range, int cutoff)
        {
            Bitmap bitmap = null;
            // The cutoff is narrowed to sbyte, so a value outside -128..127 wraps around instead
            // of clamping.
            chart_snr_floor = (sbyte)cutoff;
            // A null sample list, or a DoCoverage that reports failure, gives a null bitmap, so
            // callers must check for null.
            if (samples != null && DoCoverage(samples, range))
            {
                bitmap = BuildPropagationSignalImage(type);
            }

            return bitmap;
        }

        /// <summary>
        /// The base version always fails, so GetHeatMap on a visualizer that does not override this
        /// returns null.
        /// </summary>
        public virtual bool DoCoverage(List<HMSample> samples, int range)
        {
            return false;
        }

        /// <summary>
        /// Take the result matrix and produce a heat map graphic.
        /// </summary>
        /// <returns>
        /// A bitmap when the process is successful.
        /// </returns>
        public Bitmap BuildPropagationSignalImage(HeatMapType type)
        {
            // Only the top-left cell of each visual_resolution block is read, and the whole block
            // is painted with its value.
            Bitmap bitmap = new Bitmap(rWidth, rHeight);
            Graphics graphics = Graphics.FromImage(bitmap);
            sbyte snrval;
            int colorIndex;
            Color colorToUse = Color.White;

            //
            // Pixelated in our context means that we display one large square
            // at the visual_resolution and color it according to the palette.
            //
            for (int x = 0; x < rWidth; x += visual_resolution)
            {
                for (int y = 0; y < rHeight; y += visual_resolution)
                {
                    snrval = rmatrix.mdata[x, y].signal_level;

                    if (type == HeatMapType.SignalLevel)
                    {
                        // as far as our color palette is concerned, a
                        // value higher than this is uninteresting.
                        if (snrval >= chart_snr_max)
                        {
                            snrval = chart_snr_max;
                        }

                        // In the signal level map anything at or below the floor becomes
                        // transparent, so the floor plan shows through where there is no coverage.
                        if (snrval <= chart_snr_floor)
                        {
                            colorIndex = 0;
                        }
                        else
                        {
                            // linear normalization.
                            colorIndex = DoubleNormalizer(snrval, chart_snr_floor, chart_snr_max);
                        }

                        // Palette index 0 is reserved for transparent, so a value that normalizes
                        // to 0 is never drawn with Colors[0].
                        if (colorIndex == 0)
                        {
                            colorToUse = Color.Transparent;
                        }
                        else
                        {
                            // Values are clamped to chart_snr_max first, so the index tops out at
                            // 255 and Colors needs 256 entries.
                            colorToUse = Colors[colorIndex].NewColor;
                        }
                    }
                    else if (type == HeatMapType.Sample)
                    {
                        // In the sample map, cells at or below the floor are painted white rather
                        // than transparent.
                        if (snrval <= chart_snr_floor)
                        {
                            colorToUse = Color.White;
                        }
                        else
                        {
                            if (snrval >= chart_snr_max)
                            {
                                snrval = chart_snr_max;
                            }

                            colorIndex = DoubleNormalizer(snrval, chart_snr_floor, chart_snr_max);
                            colorToUse = Colors[colorIndex].NewColor;
                        }
                    }


                    // A brush is made for every block and disposed right away, so GDI handles do
                    // not build up over a large image.
                    SolidBrush brush = new SolidBrush(colorToUse);
                    graphics.FillRectangle(brush, x, y, visual_resolution, visual_resolution);
                    brush.Dispose();
                }
            }
            graphics.Dispose();

            return bitmap;
        }

        /// <summary>
        /// Coordinates outside the matrix give -128, one below the -127 used as the default floor,
        /// so callers can tell it apart from real readings.
        /// </summary>
        public sbyte GetBlockSNR(int x, int y)
        {
            if (x < 0 || x >= rWidth)
            {
                return -128;
            }
            if (y < 0 || y >= rHeight)
            {
                return -128;
            }

            return rmatrix.mdata[x, y].signal_level;
        }

        private void CreateColorPalette(int color_depth)
        {
            Colors = new GradientBuilder2().CreatePaletteIndex();
        }

        /// <summary>
        /// Linearly normalizes a value of type sbyte to an int in the range
        /// of 0 to 255.
        /// </summary>
        /// <param name="val">The value to normalize.</param>
        /// <param name="lowerBound">Lower bound of the record set.</param>
        /// <param name="upperBound">Upper bound of the record set.</param>
        /// <returns>The normalized value.</returns>
        private static int DoubleNormalizer(sbyte val, sbyte lowerBound, sbyte upperBound)
        {
            double ret = 0;
            double doubleVal = (double)val;
            // The difference is computed in int, so floor and max of opposite extremes do not
            // overflow sbyte.
            double doubleRange = (double)(upperBound - lowerBound);

            // Equal bounds would divide by zero; a fixed range of -100..0 is used instead.
            if (doubleRange == 0)
            {
                doubleRange = 100;
                lowerBound = -100;
            }

            int normalizedMinimum = 0;
            int normalizedMaximum = 255;

            // linear normalization.
            ret =
                ((doubleVal - lowerBound) / doubleRange)
                * (normalizedMaximum - normalizedMinimum) + normalizedMinimum;

            // Truncation toward zero: 127.9 becomes 127.
            return (int)ret;
        }
    }
}
