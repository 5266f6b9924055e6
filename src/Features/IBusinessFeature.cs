namespace Common.Features
{
    /// <summary>
    /// A sales feature that applies to some users only.
    /// </summary>
    public interface IBusinessFeature
    {
        bool IsApplicable();
    }
}
