/*
 * Estimates a smoothed density of a set of numbers with a Gaussian kernel and finds its peaks.
 * GetKernelDensity samples the estimate on an evenly spaced grid over the data's range widened by
 * a margin, and GetSpikes scans that grid for strict local maxima.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace telteZo.Helpers
{
    public static class KernelDensityHelpers
    {
        /// <summary>
        /// Each grid point gets the average, over all values, of a normal curve with standard
        /// deviation bandwidth centred on that value. steps must be at least 1, because the first
        /// grid entry is always written.
        /// </summary>
        public static List<Point> GetKernelDensity(IEnumerable<double> data, double bandwidth, int steps = 100, double margin = 0.1)
        {
            List<Point> densityList = new List<Point>();
            double[] xArray = new double[steps];
            double[] yArray = new double[steps];
            double highest = double.MinValue;
            double lowest = double.MaxValue;

            List<double> sourceList = data.ToList();
            int count = sourceList.Count;

            for (int i = 0; i < count; i++)
            {
                if (highest < sourceList[i])
                    highest = sourceList[i];
                if (lowest > sourceList[i])
                    lowest = sourceList[i];
            }

            double diff = highest - lowest;
            // For data from 0 to 10 with margin 0.1 the grid spans -1 to 11; if all values are
            // equal the span is zero and every x equals that value.
            lowest -= diff * margin;
            highest += diff * margin;

            xArray[0] = lowest;
            // The spacing is the span divided by steps, so the last point stops one spacing short
            // of the upper edge: -1 to 11 with 100 steps gives a spacing of 0.12 and a last x of
            // 10.88.
            for (int i = 1; i < steps; i++)
                xArray[i] = xArray[i - 1] + (highest - lowest) / steps;

            double factor = 1 / System.Math.Sqrt(2 * System.Math.PI * bandwidth * bandwidth);

            for (int i = 0; i < count; i++)
            {
                for (int j = 0; j < steps; j++)
                {
                    yArray[j] += 1 / (double)count * factor * System.Math.Exp(-((sourceList[i] - xArray[j]) * (sourceList[i] - xArray[j])) / (2 * bandwidth * bandwidth));
                }
            }

            for (int i = 0; i < steps; i++)
                densityList.Add(new Point(xArray[i], yArray[i]));

            return densityList;
        }
        public static List<double> GetSpikes(IEnumerable<double> data, double bandwidth, int steps = 100, double margin = 0.1)
        {
            List<Point> kernelDensity = GetKernelDensity(data, bandwidth, steps, margin);
            List<double> spikes = new List<double>();
            // Only interior points are compared, so the grid ends are never reported, and a peak
            // with a neighbour of equal value is skipped; results come out in ascending x order.
            for (int i = 1; i < kernelDensity.Count - 1; i++)
            {
                if (kernelDensity[i].Y > kernelDensity[i - 1].Y && kernelDensity[i].Y > kernelDensity[i + 1].Y)
                    spikes.Add(kernelDensity[i].X);
            }
            return spikes;
        }
    }
}
