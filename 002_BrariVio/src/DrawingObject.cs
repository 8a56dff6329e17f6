/*
 * Base class for serializable drawable objects: it holds enable, pin, length and name state and
 * declares virtual no-op drawing, location and scaling methods that derived types can override.
 * The DisplayItems flags choose which labels draw_shape renders, and Color2Transparent turns a
 * percent opacity into a colour's alpha.
 */
using System;
using System.Drawing;

namespace BrariVio
{
    /// <summary>
    /// branch of objects in drawing including AP , ...
    /// </summary>
    [Serializable]
    public class DrawingObject
    {
        public bool enabled { get; set; }
        public bool pinned { get; set; }
        public double length;
        public string name;

        /// <summary>
        /// Bit flags that can be combined with OR; All (0x3F1F) sets every bit used by the other
        /// members.
        /// </summary>
        public enum DisplayItems{
            None = 0,
            OBJ_NAME = 0x01,
            AP_DEVICE_TYPE = 0x02,
            AP_ORIENTATION = 0x04,
            AP_DIRECTION = 0x08,
            AP_RADIO = 0x010,
            CZ_EXCLUSION = 0x100,
            CZ_LIMITED = 0x200,
            CZ_NORMAL = 0x400,

            RT_TX_POWER = 0x0800,
            RT_CHANNEL = 0x01000,
            RT_CLIENTS = 0x02000,
            All = 0x3F1F
        }

        /// <summary>
        /// draw the shape
        /// </summary>
        public virtual void draw_shape(Graphics g, DisplayItems items){}

        public virtual void adjust_location(Point p){}
        public virtual void reset_location(Point p) { }
        public virtual void add_location(Point p) { }

        // method to scale a line segment
        public virtual void ScalePoints(double ScaleFactor) { }

        // color intensity representation
        protected Color Color2Transparent(int percent, Color c)
        {
            // The percent is scaled to the 0-255 alpha range and truncated, e.g. 50 gives 127.5,
            // then 127; a percent outside 0-100 gives an alpha that Color.FromArgb rejects with an
            // exception.
            percent = (int)((percent / 100.0) * 255);
            return Color.FromArgb(percent, c.R, c.G, c.B);
        }

        public DrawingObject()
        {
            enabled = true;
            pinned = false;
        }
    }
}
