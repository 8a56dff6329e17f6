using System;
using System.Collections.Generic;

namespace BrariVio
{
    /// <summary>
    /// Implements a visualizer to display raw heatmapped data.
    /// </summary>
    public class SampleVisualizer : SurveyVisualizerBase
    {
        public SampleVisualizer(int width, int height)
            : base(width, height)
        {
        }

        /// <summary>
        /// Read the HMData vector and plot it into our data structure.  This
        /// method overrides the default implementation to use a crude
        /// 'smear' facility since samples can be spaced far away from each
        /// other.
        /// </summary>
        public override bool DoCoverage(List<HMSample> samples, int range)
        {
            // The matrix is reset on every call, so each map is built only from the samples passed
            // in.
            rmatrix.Reset();

            int x, y;
            int smearRange = 10;
            foreach (HMSample sample in samples)
            {
                x = sample.x;
                y = sample.y;
                // Only the upper bounds are checked here; a negative sample coordinate would throw
                // when indexing the matrix.
                if (x < rWidth && y < rHeight)
                {
                    // The sample's own cell keeps the strongest reading; the smear below leaves it out.
                    rmatrix.mdata[x, y].signal_level = Math.Max(
                        rmatrix.mdata[x, y].signal_level, (sbyte)sample.zval);

                    // The smear covers a 20x20 square from x-10 to x+9, and later samples
                    // overwrite earlier ones where squares overlap.
                    for (int smx = x - smearRange; smx < x + smearRange; smx++)
                    {
                        for (int smy = y - smearRange; smy < y + smearRange; smy++)
                        {
                            if (smx < rWidth && smy < rHeight
                                && smx >= 0 && smy >= 0 && (smx != x || smy != y))
                            {
                                rmatrix.mdata[smx, smy].signal_level = (sbyte)sample.zval;
                            }
                        }
                    }
                }

            }

            return true;
        }

    }
}
