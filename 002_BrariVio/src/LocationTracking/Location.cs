using System;

namespace BrariVio.LocationTracking
{
    // A spot on the floor plan, in plan pixels.
    [Serializable]
    public struct Location
    {
        public int X;
        public int Y;
    }
}
