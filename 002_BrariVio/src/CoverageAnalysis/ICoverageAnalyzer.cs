/*
 * Declares coverage analysis over HMSample lists within a range, heat-map image building, and
 * per-block sbyte lookup.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using BrariVio;

namespace CoverageAnalysis
{
    internal interface ICoverageAnalyzer
    {
        bool DoCoverage(List<HMSample> samples, int Range);
        Bitmap BuildPropagationSignalImage(HeatMapType heatmaptype);
        sbyte GetBlockSNR(int i, int j);


    }
}
