using System.Collections.Generic;

namespace BrariVio.LocationTracking
{
    public class LTResultPresenter : PresenterBase
    {
        public Dictionary<string, AP> PlacedAPDictionary;
        public double dimension_ppm;
    }
}
