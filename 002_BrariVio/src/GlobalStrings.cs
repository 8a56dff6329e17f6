/*
 * Turns a Desc value into text, namely its enum name.
 */
namespace BrariVio
{
    public static class GlobalStrings
    {
        public enum Desc { Floor }

        public static string get_str(Desc d)
        {
            return d.ToString();
        }
    }
}
