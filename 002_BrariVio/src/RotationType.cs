/*
 * Rotation direction where clockwise is 1 and counterclockwise -1, usable as sign factors.
 */
namespace BrariVio
{
    public enum RotationType
    {
        Clockwise = 1,
        CounterClockwise = -1
    }
}
