/*
 * Holds the application settings, of which only the read-only connection string to the hardware
 * database is declared; Default returns one synchronized instance shared by the whole program.
 */
using System.Configuration;

namespace BrariVio.Properties
{
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        // The hardware database, Config.sdf in the program folder.
        [ApplicationScopedSetting]
        [SpecialSetting(SpecialSetting.ConnectionString)]
        [DefaultSettingValue(@"Data Source=|DataDirectory|\Config.sdf")]
        public string ConfigConnectionString
        {
            get { return (string)this["ConfigConnectionString"]; }
        }
    }
}
