// Stand-in for the licensing library's state codes; the stand-in never reaches Full, Casual, AllGood or Grace.
namespace LicenseState
{
    public enum Status
    {
        NotFound,
        Invalid,
        Full,
        Casual
    }

    public enum ReasonCodes
    {
        NoLicense,
        InvalidLicense,
        AllGood,
        Grace
    }
}
