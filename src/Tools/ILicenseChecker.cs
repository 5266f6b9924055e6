/*
 * Contract for updating the license, checking its validity and checking single keys, with bad-key
 * removal on by default and an event raised on license updates.
 */
using System;

namespace Common.Tools {
    public interface ILicenseChecker {
        event EventHandler LicenseUpdated;

        void UpdateLicense(bool shouldRemoveBadKey = true);
        bool IsLicenseValid();
        KeyValidationResult CheckKey(string key, bool shouldRemoveBadKey = true);
    }
}
