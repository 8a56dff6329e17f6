/*
 * Contract with a settable Range that populates a model from samples and estimates single samples.
 */
using System;
using System.Collections.Generic;
using BrariVio;

namespace HeatMapEstimation
{
    internal interface IHeatMapEstimator
    {
        int Range { get; set; }
        bool PopulateModel(List<HMSample> samples);
        void Estimate(HMSample s);

    }
}
