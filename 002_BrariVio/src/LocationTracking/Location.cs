using System;

namespace BrariVio.LocationTracking
{
    [Serializable]
    public struct Location
    {
    }
}
