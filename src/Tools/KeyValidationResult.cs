namespace Common.Tools {
    /// <summary>
    /// The outcome of a licence key check; declared for the implementers of ILicenseChecker.
    /// </summary>
    public class KeyValidationResult {
    }
}
