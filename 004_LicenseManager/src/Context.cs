/*
 * Holds the license manager's process-wide settings, loaded by Initialize from
 * LicenseManager.exe.config and read by the forms through static properties. Initialize fills the
 * backing fields and builds the license agent configuration. The network and checkout setters
 * write each change straight back to the same file. The download formats are read-only. AppMode
 * chooses both the window title and the feature ID that license checks use, so it must be settled
 * before any form reads them. Every key is optional and falls back to a built-in default.
 */
namespace LicenseManager
{
    using System;
    using System.Configuration;

    internal static class Context
    {
        /// <summary>
        /// Feature IDs handed out by FeatureID; which one applies depends only on AppMode.
        /// </summary>
        private const int AP100US_COMBO_20_FEATURE = 57;
        private const int SDDJAPI_V2_FEATURE = 301;

        /// <summary>
        /// The network and checkout fields start at the same values Initialize uses when a key is
        /// missing, and keep them until Initialize runs.
        /// </summary>
        private static bool _useNetworkLicense = false;
        private static string _networkLicenseHost = "127.0.0.1";
        private static int _checkoutDays = 1;
        /// <summary>
        /// Stay empty until Initialize replaces them with the configured or default URL format.
        /// </summary>
        private static string _downloadByCustomerIdFormat = string.Empty;
        private static string _downloadByProductKeyFormat = string.Empty;

        public static AppMode AppMode { get; set; }

        /// <summary>
        /// Any mode other than SDDJAPI, including OFFLINE, TOOLS, TRANSFER and INFO, gets the
        /// AP100US title and feature 57; only SDDJAPI gives feature 301.
        /// </summary>
        public static string AppTitle => (AppMode == AppMode.SDDJAPI) ? "License Manager (SDDJAPI)" : "License Manager (AP100US)";
        public static int FeatureID => (AppMode == AppMode.SDDJAPI) ? SDDJAPI_V2_FEATURE : AP100US_COMBO_20_FEATURE;

        public static bool UseNetworkLicense
        {
            get => _useNetworkLicense;
            // The field changes first, then the file is reopened and saved with
            // ConfigurationSaveMode.Modified so only changed settings are written; every
            // assignment costs a file read and write.
            set
            {
                _useNetworkLicense = value;
                var exeConfigurationFileMap = new System.Configuration.ExeConfigurationFileMap() { ExeConfigFilename = "LicenseManager.exe.config" };
                var config = ConfigurationManager.OpenMappedExeConfiguration(exeConfigurationFileMap, ConfigurationUserLevel.None);
                if (config != null)
                {
                    SetAppSetting(config, "useNetworkLicense", _useNetworkLicense.ToString());
                    config.Save(System.Configuration.ConfigurationSaveMode.Modified);
                }
            }
        }

        public static string NetworkLicenseHost
        {
            get => _networkLicenseHost;
            // The host is stored and persisted as given, with no check on its form.
            set
            {
                _networkLicenseHost = value;
                var exeConfigurationFileMap = new System.Configuration.ExeConfigurationFileMap() { ExeConfigFilename = "LicenseManager.exe.config" };
                var config = ConfigurationManager.OpenMappedExeConfiguration(exeConfigurationFileMap, ConfigurationUserLevel.None);
                if (config != null)
                {
                    SetAppSetting(config, "networkLicenseHost", _networkLicenseHost);
                    config.Save(System.Configuration.ConfigurationSaveMode.Modified);
                }
            }
        }

        public static int CheckoutDays
        {
            get => _checkoutDays;
            set
            {
                // Zero or negative values are ignored without notice: setting -3 leaves both the
                // field and the file at their previous value.
                if (value > 0)
                {
                    _checkoutDays = value;
                    var exeConfigurationFileMap = new System.Configuration.ExeConfigurationFileMap() { ExeConfigFilename = "LicenseManager.exe.config" };
                    var config = ConfigurationManager.OpenMappedExeConfiguration(exeConfigurationFileMap, ConfigurationUserLevel.None);
                    if (config != null)
                    {
                        SetAppSetting(config, "checkoutDays", _checkoutDays.ToString());
                        config.Save(System.Configuration.ConfigurationSaveMode.Modified);
                    }
                }
            }
        }

        public static string DownloadByCustomerIdFormat => _downloadByCustomerIdFormat;
        public static string DownloadByProductKeyFormat => _downloadByProductKeyFormat;

        /// <summary>
        /// Initialize Context from config file.
        /// </summary>
        public static void Initialize()
        {
            // The file is named explicitly, so this reads LicenseManager.exe.config rather than
            // whatever default config the running executable would get.
            var exeConfigurationFileMap = new System.Configuration.ExeConfigurationFileMap() { ExeConfigFilename = "LicenseManager.exe.config" };
            var config = ConfigurationManager.OpenMappedExeConfiguration(exeConfigurationFileMap, ConfigurationUserLevel.None);
            if (config != null)
            {
                // Determine App Mode
                string appMode = GetAppSetting(config, "appMode");
                // A missing appMode reads as an empty string, which fails to parse and selects
                // AP100US; parsing is case-sensitive, so "sddjapi" also falls back to AP100US.
                if (Enum.TryParse(appMode, out AppMode mode))
                {
                    AppMode = mode;
                }
                else
                {
                    AppMode = AppMode.AP100US;
                }

                //Determine Network License Settings
                string useNetworkLicense = GetAppSetting(config, "useNetworkLicense", "false");
                // Only "true" in any letter case enables network licensing. Backing fields are
                // written directly so loading does not go through the setters, which would save
                // the file again.
                _useNetworkLicense = useNetworkLicense.ToLower() == "true";
                _networkLicenseHost = GetAppSetting(config, "networkLicenseHost", "127.0.0.1");

                //Determine Checkout Days
                string checkoutDays = GetAppSetting(config, "checkoutDays", "1");
                // int.Parse throws on a non-numeric value, and unlike the CheckoutDays setter it
                // accepts zero or negative numbers.
                _checkoutDays = int.Parse(checkoutDays);

                //Determine Download URLs
                _downloadByCustomerIdFormat = GetAppSetting(config, "downloadByCustomerIdFormat", "https://swdownload.vendor.example/fileservice/downloaddrimac/{customer_id}");
                _downloadByProductKeyFormat = GetAppSetting(config, "downloadByProductKeyFormat", "https://swdownload.vendor.example/fileservice/downloaddrimacbyproductkey/{product_key}");

                //Initialize License Agent
                LicenseAgent.Config.Current = InitializeConfig(config);
            }
        }

        #region Private Members
        /// <summary>
        /// Get app setting value.
        /// </summary>
        /// <param name="cfg">ExeConfigurationFileMap</param>
        /// <param name="key">App setting key</param>
        /// <param name="defaultValue">An optional default value to return in case the corresponding key-value 
        /// entry is not found; defaults to empty string.</param>
        /// <returns>string</returns>
        private static string GetAppSetting(Configuration cfg, string key, string defaultValue = "")
        {
            // The indexer gives null for an absent key, which is what makes the default apply; a
            // key present with an empty value returns empty, not the default.
            var element = cfg.AppSettings.Settings[key];

            return element != null ? element.Value : defaultValue;
        }

        /// <summary>
        /// Set app setting value, adding the key when the config file lacks it, as Initialize
        /// treats every key as optional.
        /// </summary>
        private static void SetAppSetting(Configuration cfg, string key, string value)
        {
            var element = cfg.AppSettings.Settings[key];
            if (element != null)
            {
                element.Value = value;
            }
            else
            {
                cfg.AppSettings.Settings.Add(key, value);
            }
        }

        /// <summary>
        /// Initialize License Agent
        /// </summary>
        /// <param name="cfg">ExeConfigurationFileMap</param>
        /// <returns>LicenseAgent.Config</returns>
        private static LicenseAgent.Config InitializeConfig(Configuration cfg)
        {
            // Gathers the agent settings: logs folder, server URL and redirect flag for the chosen
            // profile, and the force-update flag.
            LicenseAgent.Config config = new LicenseAgent.Config()
            {
                LogsPath = GetAppSetting(cfg, "logsPath", string.Empty),
            };

            if (string.IsNullOrEmpty(config.LogsPath))
            {
                // A missing or empty logsPath means a Logs folder under the current working
                // directory, which need not be the executable's folder.
                config.LogsPath = System.IO.Path.Combine(Environment.CurrentDirectory, "Logs");
            }

            if (!System.IO.Directory.Exists(config.LogsPath))
            {
                // The folder is made ahead of use so logging has somewhere to write even on first
                // run; CreateDirectory also makes any missing parent folders.
                System.IO.Directory.CreateDirectory(config.LogsPath);
            }

            // profileNumber picks suffixed keys: with profileNumber 2 the URL comes from
            // emsServerUrl2 and the flag from redirect2, and with no profileNumber key
            // emsServerUrl1 and redirect1 are used.
            string profileNumber = GetAppSetting(cfg, "profileNumber", "1");
            config.EmsServerUrl = GetAppSetting(cfg, "emsServerUrl" + profileNumber, "https://ems.vendor.example");
            string redirect = GetAppSetting(cfg, "redirect" + profileNumber, "false");
            config.Redirect = redirect.ToLower() == "true";

            string forceUpdate = GetAppSetting(cfg, "forceUpdate", "true");
            // Compared case-sensitively, so only lowercase "true" turns ForceUpdate on, while a
            // missing key defaults to on.
            config.ForceUpdate = forceUpdate == "true";

            return config;
        }
        #endregion
    }
}
