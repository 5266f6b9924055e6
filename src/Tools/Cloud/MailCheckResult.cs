namespace Common.Tools.Cloud {
    /// <summary>
    /// The outcome of a mail check; declared for the implementers of IMailCheker.
    /// </summary>
    public class MailCheckResult {
    }
}
