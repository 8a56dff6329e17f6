using BrariVio.i18n;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;

namespace BrariVio
{
    public class Configuration
    {
        public static readonly bool IsDebugMode;

        #region Key names
        /// <summary>
        /// Limit is the maximum AP count that the application can use. The app reads this from license file and updates the system.
        /// </summary>
        public const string keyAPLimit = "Max_Planner_AP";

        /// <summary>
        /// Limit is the maximum number of floors that the application can use. The app reads this from license file and updates the system.
        /// </summary>
        public const string keyFloorLimit = "NumFloors";

        /// <summary>
        /// Selects between professional version or simple version
        /// </summary>
        public const string keyProVersion = "ProVersion";

        /// <summary>
        /// Decide if the user can use the location services feature
        /// </summary>
        public const string keyLocationService = "LocationService";

        /// <summary>
        /// Serial numner of the applications
        /// </summary>
        public const string keySerialNumber = "SerialNumber";

        /// <summary>
        /// Decide if the user can use the site survey feature
        /// </summary>
        public const string keySiteSurvey = "SiteSurvey";
        #endregion

        public List<KeyValuePair<string, string>> LicenseItems;

        public int APLimit;
        public int FloorLimit;
        public bool IsProVersion;
        public bool IsLocationService;
        public bool IsSiteSurveyEnabled;
        public string ProtectionStatus;
        public string ProductName;
        public string SerialNumber;
        public string strLicFileName;


        public Configuration()
        {

            //Initialize

            // The initial value of the license Limit.
            // It will be read from the license file and updated accordingly.
            APLimit = 50;

            strLicFileName = Strings.Customer; //relative license path

            // IsDebugMode is never assigned here, so it holds its default of false unless it is
            // set elsewhere.
            if (IsDebugMode)
            {
                SetLicenseItems(-1);
                IsLocationService = true;
                IsSiteSurveyEnabled = true;
            }

            // The list is created after the debug branch, which sets only fields; ReadLicenseFile
            // adds to this list, and calling it twice appends a second copy of every entry.
            LicenseItems = new List<KeyValuePair<string, string>>();

        }





        public void ReadLicenseFile()
        {

            string curDirectory = Path.GetDirectoryName(Application.ExecutablePath);
            // Path.Combine returns the second argument unchanged when it is already rooted, so
            // calling this again after the field already holds a full path keeps the same path
            // instead of nesting the directory twice.
            strLicFileName = Path.Combine(curDirectory, strLicFileName);
            LicenseInfoProvider.LicenseManager2.ActLicFor(strLicFileName);

            // Only the Full and Casual states copy entries from the file; any other state is
            // recorded as a single status entry instead, so no limits or feature switches are
            // applied from the file.
            if (LicenseInfoProvider.LicenseManager2.GetLicInfo().WinSysInfo() == LicenseState.Status.Full || LicenseInfoProvider.LicenseManager2.GetLicInfo().WinSysInfo() == LicenseState.Status.Casual)
            {
                for (var i = 0; i < LicenseInfoProvider.LicenseManager2.GetLicInfo().ReadIni().Count; i++)
                {
                    var strArray = new string[2]
                                       {
                                           (LicenseInfoProvider.LicenseManager2.GetLicInfo().ReadIni().GetKey(i)).ToString(),
                                           (LicenseInfoProvider.LicenseManager2.GetLicInfo().ReadIni().GetByIndex(i)).ToString()
                                       };
                    var item = new KeyValuePair<string, string>(strArray[0], strArray[1]);
                    LicenseItems.Add(item);
                }
            }
            else
            {
                ProtectionStatus = (LicenseInfoProvider.LicenseManager2.GetLicInfo().WinSysInfo()).ToString();
                var item = new KeyValuePair<string, string>(Strings.Status, ProtectionStatus);
                LicenseItems.Add(item);
            }
            EvaluateLicense(LicenseItems);
        }




        private void EvaluateLicense(List<KeyValuePair<string, string>> licItems)
        {
            // Entries are applied in list order, so a key that appears twice is settled by its
            // last occurrence; unknown keys are ignored.
            foreach (var item in licItems)
            {
                switch (item.Key)
                {
                    case keyAPLimit:
                        // Convert.ToInt32 throws on text that is not a number and on values
                        // outside the Int32 range, and that exception leaves ReadLicenseFile.
                        int MaxAp = Convert.ToInt32(item.Value);
                        // A file value of -1 goes through the same mapping as debug mode and
                        // becomes 9999.
                        SetLicenseItems(MaxAp);
                        break;
                    case keyFloorLimit:
                        FloorLimit = Convert.ToInt32(item.Value);
                        break;
                    case keyProVersion:
                        // Convert.ToBoolean accepts only "True" or "False" in any case; any other
                        // text throws.
                        IsProVersion = Convert.ToBoolean(item.Value);
                        break;
                    case keyLocationService:
                        IsLocationService = Convert.ToBoolean(item.Value);
                        break;
                    case keySerialNumber:
                        SerialNumber = item.Value;
                        break;
                    case keySiteSurvey:
                        IsSiteSurveyEnabled = Convert.ToBoolean(item.Value);
                        break;
                    default:
                        break;
                }
            }
            // The product name depends on the edition flag after all entries are applied, so it is
            // set once the loop has finished.
            if (IsProVersion)
                ProductName = "BrariVio Professional";
            else
                ProductName = "BrariVio";
        }


        /// <summary>
        /// Validate if the license file has any content.
        /// </summary>
        /// <returns></returns>
        public bool ValidateLicenseFile()
        {
            bool isValid = false;

            string curDirectory = Path.GetDirectoryName(Application.ExecutablePath);
            strLicFileName = Path.Combine(curDirectory, strLicFileName);
            LicenseInfoProvider.LicenseManager2.ActLicFor(strLicFileName);

            // A count of zero means the file gave no entries.
            int count = LicenseInfoProvider.LicenseManager2.GetLicInfo().ReadIni().Count;
            if (count > 0)
            {
                isValid = true;
            }
            else
            {
                isValid = false;
            }
            return isValid;
        }




        /// <summary>
        /// Generates a hardware-based identifier
        /// </summary>
        /// <returns></returns>
        public string GenerateHardwareID()
        {
            var hardwareId = HardwareIdHelper.HardwareIdGenerator.Generate(true, false, true, true, false, false);
            return hardwareId;
        }

        /// <summary>
        /// Sets the maximum AP count; -1 means no practical limit.
        /// </summary>
        /// <param name="maxAp"></param>
        private void SetLicenseItems(int maxAp)
        {
            // -1 is provided in the debug mode
            APLimit = (maxAp == -1) ? 9999 : maxAp;
            // With an input of -1 this prints 9999, the value stored rather than the raw file
            // value.
            Console.WriteLine("\nThe value of MaxAP read from license file: {0}\n", APLimit);
        }
    }
}
