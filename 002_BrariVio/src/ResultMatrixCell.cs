/*
 * One result-matrix cell holding a signal level as sbyte, from -128 to 127.
 */
namespace BrariVio
{
    public struct ResultMatrixCell
    {
        public sbyte signal_level;
    }
}
