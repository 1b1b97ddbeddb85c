/*
 * Holds the state shared by every wizard page: the mode and inputs set through the wizard, the
 * package path, and a list of zip entries. It also holds folder paths read from the installation
 * settings when it is created. GetDownloadUrl turns the mode and its input into the URL the
 * download page requests.
 */
using System;
using System.Collections.Generic;

namespace LicenseManager.SuppDownload
{
    public enum SuppWizardMode
    {
        Uninitialized = 0,
        DownloadForCurrentLicense,
        DownloadForProductKey,
        ImportPackup
    }

    public class SuppWizardHelper
    {
        public SuppWizardMode Mode { get; set; } = SuppWizardMode.Uninitialized;
        public string CustomerId { get; set; } = null;
        public string ProductKey { get; set; } = null;
        public string PackupPath { get; set; } = null;
        public List<SuppZipEntry> SuppZipEntries { get; set; } = new List<SuppZipEntry>();

        public bool AP100USFound { get; private set; } = false;
        public string DocumentsPath { get { return _documentsPath; } }
        public string DriversPath { get { return _driversPath; } }
        public string MachinesPath { get { return _machinesPath; } }

        private string _documentsPath;
        private string _driversPath;
        private string _machinesPath;

        public SuppWizardHelper()
        {
            // When no root is found, AP100USFound stays false and the three folder paths stay
            // null.
            if (Utility.TryGetRootOfAP100US(out string rootOfAP100US))
            {
                AP100USFound = true;
                _documentsPath = System.IO.Path.Combine(rootOfAP100US, "Manual\\");
                _driversPath = Utility.GetConfigValueOfAP100US(rootOfAP100US, "MSF_DEFAULT_MACHINE_DRIVER_PATH");
                _machinesPath = Utility.GetConfigValueOfAP100US(rootOfAP100US, "MSF_DEFAULT_MACHINE_PATH");
            }
        }

        /// <summary>
        /// Fills the placeholder in the matching format from Context. For
        /// DownloadForCurrentLicense, {customer_id} is replaced by CustomerId, so a CustomerId of
        /// C1 puts C1 in its place. A null or empty input, or any other mode, throws; on the
        /// download worker this becomes the page's failure message.
        /// </summary>
        public string GetDownloadUrl()
        {

            if (this.Mode == SuppWizardMode.DownloadForCurrentLicense)
            {
                if (string.IsNullOrEmpty(CustomerId))
                {
                    throw new ArgumentNullException("Cannot get current license information.");
                }
                return Context.DownloadByCustomerIdFormat.Replace("{customer_id}", CustomerId);
            }
            else if(this.Mode == SuppWizardMode.DownloadForProductKey)
            {
                if (string.IsNullOrEmpty(ProductKey) )
                {
                    throw new ArgumentNullException("Cannot get product key information.");
                }
                return Context.DownloadByProductKeyFormat.Replace("{product_key}", ProductKey);
            }

            throw new Exception("Supported mode.");
        }

    }
}
