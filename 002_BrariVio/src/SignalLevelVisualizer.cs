using System.Collections.Generic;
using HeatMapEstimation;

namespace BrariVio
{
    /// <summary>
    /// A visualizer component that produces signal level heatmaps.
    /// </summary>
    public class SignalLevelVisualizer : SurveyVisualizerBase
    {
        private double ppm;

        /// <summary>
        /// Constructor.
        /// </summary>
        public SignalLevelVisualizer(int width, int height, double dim_ppm)
            : base(width, height)
        {
            ppm = dim_ppm;
        }

        /// <summary>
        /// Estimate the signal level at every visual_resolution step of the
        /// image from the samples, so that we get lots more signal visuals.
        /// </summary>
        public override bool DoCoverage(List<HMSample> samples, int range)
        {
            rmatrix.Reset();

            // A new estimator is built on every call, so its model always comes from the current
            // samples and ppm.
            IHeatMapEstimator hmapper = new SurveyHeatMapperTwo(ppm);
            hmapper.Range = range;

            if (!hmapper.PopulateModel(samples))
            {
                return false;
            }

            // Integer division drops any partial block at the right edge, so that strip keeps its
            // reset value.
            int width_samples = rWidth / visual_resolution;

            for (int sample_num = 0; sample_num < width_samples; sample_num++)
            {
                // One HMSample is reused for the whole column, so zval is set back to -127 before
                // each estimate.
                HMSample su = new HMSample();
                int x_pos = (sample_num) * visual_resolution;
                for (int y_pos = 0; y_pos < rHeight; y_pos += visual_resolution)
                {
                    su.x = x_pos;
                    su.y = y_pos;
                    su.zval = -127;
                    hmapper.Estimate(su);
                    // Only the top-left cell of each block is written, which is the cell
                    // BuildPropagationSignalImage reads.
                    rmatrix.mdata[x_pos, y_pos].signal_level = (sbyte)su.zval;
                }
            }

            return true;
        }

    }
}
