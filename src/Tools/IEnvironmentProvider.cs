namespace Common.Tools {
    /// <summary>
    /// Tells which servers, production or staging, the program works with.
    /// </summary>
    public interface IEnvironmentProvider {
        EnvironmentType GetEnvironment();
    }

    public enum EnvironmentType {
        Production,
        Staging
    }
}
