/*
 * Drawing unit choice, English stored as 0 and metric as 1.
 */
namespace BrariVio
{
    public enum DrawingUnitMode
    {
        ENGLISH_UNITS = 0x00,
        METRIC_UNITS =0x01
    }
}
