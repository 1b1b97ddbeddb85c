/*
 * Loads settings from a file named app.config into a Config object. Its static Current instance,
 * once assigned, supplies the EMS server address to Activation. GetConfig reads each value with a
 * fallback default, creates the logs folder, and selects profile-specific keys by appending
 * profileNumber to their names.
 */
using System;
using System.Configuration;
using System.IO;

namespace LicenseAgent
{
    public class Config
    {
        /// <summary>
        /// Activation reads this in its constructor, so it must be assigned before activations are
        /// created for the setting to take effect.
        /// </summary>
        public static Config Current
        {
            get;
            set;
        }

        public String LogsPath
        {
            get;
            set;
        }

        public string EmsServerUrl
        {
            get;
            set;
        }

        public bool Redirect
        {
            get;
            set;
        }

        public bool ForceUpdate
        {
            get;
            set;
        }
    }

    public static class ConfigExtension
    {
        /// <summary>
        /// A missing key yields defaultValue, but a key that is present with an empty value returns
        /// the empty string.
        /// </summary>
        private static string GetAppSetting(System.Configuration.Configuration cfg, string key, string defaultValue = "")
        {
            var item = cfg.AppSettings.Settings[key];
            if (item == null)
                return defaultValue;

            return item.Value;
        }

        public static Config GetConfig()
        {
            Config config = new Config();
            ExeConfigurationFileMap configMap = new ExeConfigurationFileMap();
            configMap.ExeConfigFilename = "app.config";

            System.Configuration.Configuration configurationFile = ConfigurationManager.OpenMappedExeConfiguration(configMap, ConfigurationUserLevel.None);

            if (configurationFile != null)
            {
                config.LogsPath = GetAppSetting(configurationFile, "logsPath", string.Empty);

                if (string.IsNullOrEmpty(config.LogsPath))
                    config.LogsPath = Path.Combine(Environment.CurrentDirectory, "Logs");

                Directory.CreateDirectory(config.LogsPath);

                // With profileNumber 2 the keys read are emsServerUrl2 and redirect2; forceUpdate
                // has no profile suffix.
                var index = GetAppSetting(configurationFile, "profileNumber", "1");

                config.EmsServerUrl = GetAppSetting(configurationFile, "emsServerUrl" + index, "https://ems.licensing.example");

                string redirect = GetAppSetting(configurationFile, "redirect" + index, "true");

                // Redirect ignores case, while ForceUpdate matches only lowercase "true", so
                // "True" gives false.
                config.Redirect = redirect.ToLower() == "true";
                string forceUpdate = GetAppSetting(configurationFile, "forceUpdate" , "true");
                config.ForceUpdate = forceUpdate == "true";

            }

            return config;
        }

    }


}
