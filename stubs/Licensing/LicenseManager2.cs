// Stand-in for the licensing library's manager: no licence file is ever accepted, so it reports no licence and no entries.
using System;
using System.Collections;
using System.IO;
using LicenseState;

namespace LicenseInfoProvider
{
    public class LicenseManager2
    {
        private static readonly LicenseManager2 instance = new LicenseManager2();
        private string licensePath;

        public static void ActLicFor(string path)
        {
            instance.licensePath = path;
        }

        public static LicenseManager2 GetLicInfo()
        {
            return instance;
        }

        public static LicenseManager2 GetInstance()
        {
            return instance;
        }

        private bool FileFound()
        {
            return !string.IsNullOrEmpty(licensePath) && File.Exists(licensePath);
        }

        public Status WinSysInfo() { return FileFound() ? Status.Invalid : Status.NotFound; }
        public ReasonCodes IfLicensed() { return FileFound() ? ReasonCodes.InvalidLicense : ReasonCodes.NoLicense; }
        public SortedList ReadIni() { return new SortedList(); }
        public SortedList GetOtherFeaturesEnabled() { return new SortedList(); }
        public int GetTotalFeaturesCount() { return GetOtherFeaturesEnabled().Count; }
        public string GetDeploymentHardwareId() { return LicenseKeyHelper.HardwareId.CreateId(); }
        public bool GetHardwareIdRetrieved() { return GetDeploymentHardwareId().Length > 0; }
        public bool GetDisabled() { return true; }
        public bool GetCanLaunch() { return false; }
        public bool GetChannelUtilization() { return false; }
        public bool GetNetworkEnabled() { return false; }
        public bool GetUseAcls() { return false; }
        public bool GetShowRxTx() { return false; }
        public int GetTotalAPsVersion() { return 0; }
        public int GetTotalAPsAllGUIDs() { return 0; }
        public int GetTotalAPsCurrentGUID() { return 0; }
        public int GetMaxSites() { return 0; }
        public int GetMaxAPs() { return 0; }
        public int GetNullChars() { return 0; }
        public string GetLicenseType() { return IfLicensed().ToString(); }
        public string GetProductName() { return ""; }
        public string GetProductEdition() { return ""; }
        public string GetMacDisplay() { return ""; }
        public string GetProductVersion() { return ""; }
        public string GetContainerFormat() { return ""; }
        public string GetManufacturer() { return ""; }
        public string GetFileVersion() { return ""; }
        public string GetActivationOrganization() { return ""; }
        public string GetActivationOrganizationalUnit() { return ""; }
        public string GetHardIdUsageMethod() { return ""; }
        public DateTime GetChannelUtilizationUpdated() { return DateTime.MinValue; }
        public DateTime WhenGuidExpires() { return DateTime.MinValue; }
        public DateTime GetActivationTime() { return DateTime.MinValue; }
        public DateTime GetMaintenanceExpires() { return DateTime.MinValue; }
    }
}
