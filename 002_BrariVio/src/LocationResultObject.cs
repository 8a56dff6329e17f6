/*
 * A serializable result marker that passes its point and colour code straight to ResultObj.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;  

namespace BrariVio
{ 
    [Serializable()]
    public class LocationResultObject : ResultObj
    {
        public LocationResultObject(Point p, int c)
            : base(p, c)
        {
        }
    }
}
