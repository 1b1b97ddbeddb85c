using System;

namespace LicenseManager.SuppDownload
{
    /// <summary>
    /// A page of SuppWizard. The wizard enables its apply button when the page raises
    /// ProcessFinished, and calls OnApply when the page is left.
    /// </summary>
    public interface ISuppWizardPage
    {
        event EventHandler ProcessFinished;

        string ApplyButtonText { get; }

        bool IsCancellable { get; }

        bool OnApply();

        void OnCancel();
    }
}
