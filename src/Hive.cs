namespace Common
{
    /// <summary>
    /// The registry root a Regedit works under.
    /// </summary>
    public enum Hive
    {
        HKLM,
        HKCU
    }
}
