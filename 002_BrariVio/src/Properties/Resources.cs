using System.Drawing;

namespace BrariVio.Properties
{
    internal static class Resources
    {
        internal const string unh_file_type = "Cannot save layer file of type ";
        internal const string unhFileObj = "Cannot read an object of the layer file.";

        // Blank placeholder picture (the original art is missing).
        internal static Image key
        {
            get { return new Bitmap(32, 32); }
        }
    }
}
