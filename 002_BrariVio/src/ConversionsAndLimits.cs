/*
 * Holds the product name as a compile-time constant.
 */
namespace BrariVio
{
    public static class ConversionsAndLimits
    {
        public const string ProductName = "BrariVio";
    }
}
