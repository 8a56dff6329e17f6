namespace BrariVio
{
    /// <summary>
    /// Scale unit value represents the number of inches (for English units) or
    /// meters (for metric units) in the scale unit represented in the flexgrid
    /// cell.  This number get passed to the drawing routine also so that
    /// ticks can be placed along the ruler etc.
    /// </summary>
    public delegate void ProcessRulerSettingsDelegate(out int scaleUnitValue, out int
        scaleUnitPixels);
}
