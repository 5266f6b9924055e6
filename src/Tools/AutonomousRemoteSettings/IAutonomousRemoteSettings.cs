namespace Common.Tools.AutonomousRemoteSettings
{
    /// <summary>
    /// Settings text that is still there when its remote source is not.
    /// </summary>
    public interface IAutonomousRemoteSettings
    {
        string Settings { get; }
    }
}
