/*
 * Picks a whole-number scale bar length near 50 pixels. It converts 50 pixels to meters, or to
 * feet for English units, rounds to at least 1, then rescales the pixel width to match.
 */
using System;

namespace Scaling
{
  internal class ScaleConverter
  {
    private const double ReferencePixels = 50;
    private const double FeetPerMeter = 3.2808399;
    private BrariVio.MeasureLine.DisplayUnits displayUnits;
    private double pixelsPerMeter;

    public ScaleConverter(double pixelsPerMeter, BrariVio.MeasureLine.DisplayUnits units)
    {
      this.pixelsPerMeter = pixelsPerMeter;
      this.displayUnits = units;
    }

    internal void GetLengths(out int length, out int pixels)
    {
      // For example, 20 pixels per meter gives 2.5 m, which Convert.ToInt32 rounds to 2, so the
      // bar is 40 pixels long.
      double referenceLength = ReferencePixels / this.pixelsPerMeter;
      if (this.displayUnits == BrariVio.MeasureLine.DisplayUnits.English)
        referenceLength *= FeetPerMeter;
      length = Math.Max(1, Convert.ToInt32(referenceLength));
      pixels = Convert.ToInt32(ReferencePixels * length / referenceLength);
    }
  }
}
