/*
 * Combinable display flags; Both is 3, the bitwise union of Percentage and Text.
 */
using System;

namespace BrariVio
{
    [Flags]
    public enum TextDisplayModes
    {
        None = 0,
        Percentage = 1,
        Text = 2,
        Both = 3
    }
}
