/*
 * Collects extra key/value payment parameters and serializes them, with user context, as JSON.
 */
namespace Common.Tools
{
    public interface IAdditionalPaymentParameters
    {
        void SetAdditionalParameter(string key, string value);
        void CleanAdditionalParameters();
        string GenerateSerializeJson(bool particularGoldPackFeatureIsApplicable);
    }
}
