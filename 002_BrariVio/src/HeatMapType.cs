/*
 * Heat-map kinds; None is first, so it is the default value 0.
 */
namespace BrariVio
{
    public enum HeatMapType
    {
        None ,
        Sample,
        SignalLevel,
      
    }
}
