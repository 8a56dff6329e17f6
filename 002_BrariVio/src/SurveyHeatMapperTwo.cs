/*
 * Estimates the signal level at a point from the nearby survey samples, using a weighted average.
 * PopulateModel must run first: it stores the samples and turns Range into a pixel radius.
 * Estimate then keeps the samples within that radius and weights each one by distance. It averages
 * their readings, caps the result at -20 and snaps it to the contour step. A point with no sample
 * in range gets -127.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HeatMapEstimation;

namespace BrariVio
{
    public class SurveyHeatMapperTwo : IHeatMapEstimator
    {
        private double ppm;
        private List<HMSample> allSamples;
        private double h_range;

        public int Range { get; set; }
        public bool Extend { get; set; }

        public SurveyHeatMapperTwo(double ppmVal)
        {
            ppm = ppmVal;
            Range = 100;
            Extend = true;
        }

        public virtual bool PopulateModel(List<HMSample> samples)
        {
            allSamples = samples;
            // Range is scaled by ppm into pixels, so Range 100 with ppm 2.5 gives a radius of 250.
            h_range = Math.Round(this.Range * ppm);

            return true;
        }

        public virtual void Estimate(HMSample su)
        {
            List<HMSample> neighbors = this.FindNeighbors(su.x, su.y, h_range, allSamples);

            if (neighbors.Count == 0)
            {
                su.zval = -127;
                return;
            }

            int interpVal = InterpolateSingle(neighbors, this.getWeights(su.x, su.y, neighbors));

            int contourStep = PropagationMatrix.contour_range;
            // The cap comes before the snap. Integer division truncates toward zero, so with a
            // step of 5, -63 becomes -60.
            interpVal = (interpVal > -20) ? -20 : interpVal;
            if (contourStep > 0) interpVal = ((interpVal / contourStep) * contourStep);

            su.zval = interpVal;
        }

        private int InterpolateSingle(List<HMSample> neighbors, List<double> weightsArray)
        {
            double[] wxArray = new double[neighbors.Count];

            double[] normArray = new double[neighbors.Count];
            for (int i = 0; i < neighbors.Count; i++)
            {
                // normalize to positive values only.
                normArray[i] = (double)neighbors[i].zval + 100;
            }

            // Example: readings -60 and -80 with weights 1.2 and 0.2 shift to 40 and 20. Their sum
            // of products is 52 and the weights sum to 1.4, so the average is 37.14. That rounds
            // to 37, and subtracting 100 gives -63.
            for (int i = 0; i < neighbors.Count; i++)
            {
                wxArray[i] = normArray[i] * weightsArray[i];
            }

            double num = wxArray.Sum(a => a);
            double denom = weightsArray.Sum(a => a);
            // The weights sum to zero only when every neighbour is at least about 15.85 ppm-units
            // away, where every weight has dropped to 0.
            if (0 == denom)
            {
                return -100;
            }

            int intInter = (int)Math.Round(num / denom);

            intInter -= 100;

            return intInter;
        }

        private List<double> getWeights(int x, int y, List<HMSample> neighbors)
        {
            List<double> distances = new List<double>();

            foreach (var neighbor in neighbors)
            {
                int nX = neighbor.x;
                int nY = neighbor.y;

                // Distances are rounded to whole pixels, as in FindNeighbors.
                distances.Add(Math.Round(Math.Sqrt(Math.Pow(x - nX, 2) + Math.Pow(y - nY, 2))));
            }

            for (int i = 0; i < distances.Count; i++)
            {
                distances[i] = DistanceWeight(distances[i]);
            }

            return distances;
        }

        private List<HMSample> FindNeighbors(int x, int y, double range, List<HMSample> allSamples)
        {
            List<HMSample> ret = new List<HMSample>();

            foreach (var nsu in allSamples)
            {
                int nx = nsu.x;
                int ny = nsu.y;

                // determine the distance between the neighbor sample and the target sample
                double d = Math.Round(Math.Sqrt(Math.Pow(x - nx, 2) + Math.Pow(y - ny, 2)));

                // if the distance is less than or equal to the max threshold, add the 
                // neighbor sample to the list.
                if (d <= range)
                {
                    ret.Add(nsu);
                }
            }

            return ret;
        }


        private double DistanceWeight(double d)
        {
            // The weight is 1.2 minus log10(d/ppm), with d/ppm clamped to at least 1. The clamp
            // keeps 1.2 as the largest weight. At 10 units the weight is 0.2.
            double dVal = d / ppm;
            if (dVal < 1)
            {
                dVal = 1;
            }

            // this weight function creates an inverse dependency on space
            double weight = (1 * Math.Log10(dVal) * -1) + 1.2;
            if (weight < 0)
            {
                weight = 0;
            }

            return weight;
        }
    }
}
