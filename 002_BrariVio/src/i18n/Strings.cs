namespace BrariVio.i18n
{
    // Imported by Configuration.cs; Strings itself sits in BrariVio so the files without the using reach it.
}

namespace BrariVio
{
    public static class Strings
    {
        public const string obstToolTip = "Wall material ";
        public const string inch = "Inches";
        public const string feet = "Feet";
        public const string yard = "Yards";
        public const string mile = "Miles";
        public const string centimeter = "Centimeters";
        public const string meter = "Meters";
        public const string kilometer = "Kilometers";
        public const string nonzeroScale = "The scale must be greater than zero.";
        public const string Customer = "Customer.lic";
        public const string Status = "Status";
    }
}
