/*
 * Contract that checks an email address for a short app name.
 */
using Common.Tools.Cloud;
using Common.Tools.LicenseValidation;

namespace Common.Tools {
    public interface IMailCheker {
        MailCheckResult CheckMail(string email, string shortAppName);
    }
}
