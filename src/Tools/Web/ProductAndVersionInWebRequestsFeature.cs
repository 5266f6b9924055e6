namespace Common.Tools.Web
{
    /// <summary>
    /// Incomplete feature: every web request names this program and its version.
    /// </summary>
    public class ProductAndVersionInWebRequestsFeature
    {
    }
}
