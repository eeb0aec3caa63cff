// Stand-in for the maker's licensing service (FenroNor.Swp). It always refuses: no licence is ever
// valid and nothing (no key, setting, date or file) can make one valid. Every licence action is
// allowed, so the menu offers it, and then refused.
using System;
using System.Windows.Forms;

namespace FenroNor.Swp
{
    /// <summary>Licence of one product; in the stand-in never valid.</summary>
    public class LicenseManager
    {
        private const string NoLicense = "No license present (the licensing service is not available).";
        private const string Refused = "No license can be {0}: the licensing service is not available.";

        public LicenseManager(string productName)
        {
            ProductName = productName;
        }

        public string ProductName { get; }

        /// <summary>The licence state never changes, so the event is never raised.</summary>
        public event EventHandler<ProductStatusChangedEventArgs> ProductStatusChanged { add { } remove { } }

        public bool IsActivationAllowed => true;
        public bool IsImportAllowed => true;
        public bool IsExportAllowed => true;
        public bool IsBorrowLicenseAllowed => true;
        public bool IsReturnBorrowLicenseAllowed => true;

        public string LicenseInfo => NoLicense;
        public string ExpirationDateInfo => NoLicense;
        public string RentalPeriod => NoLicense;
        public string BorrowPeriod => NoLicense;
        public string SupportedVersionsInfo => NoLicense;

        public static string FileDialogLicenseFilter => "License files (*.lic)|*.lic";

        /// <summary>Always false; shows no dialog whatever <paramref name="showMessage"/> says.</summary>
        public bool IsValidLicense(bool showMessage) => false;

        /// <summary>Says in a message box that no licence can be activated.</summary>
        public void Activate()
        {
            MessageBox.Show(string.Format(Refused, "activated"), ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public void ImportLicense(string fileName) => throw new SwpException(string.Format(Refused, "imported"));
        public void ExportLicense(string fileName) => throw new SwpException(string.Format(Refused, "exported"));
        public void BorrowLicense() => throw new SwpException(string.Format(Refused, "borrowed"));
        public void ReturnBorrowedLicense() => throw new SwpException(string.Format(Refused, "returned"));

        /// <summary>The stand-in shows no "expires soon" dialog, so there is nothing to clear.</summary>
        public static void ClearDoNotShowSoonAgainDialog()
        {
        }
    }

    public class SwpException : Exception
    {
        public SwpException(string message) : base(message)
        {
        }
    }

    public class ProductStatusChangedEventArgs : EventArgs
    {
    }
}
