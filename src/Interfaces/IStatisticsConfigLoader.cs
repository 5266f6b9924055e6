/*
 * Contract for components that produce a statistics configuration of type T.
 */
namespace Common.Interfaces
{
    public interface IStatisticsConfigLoader<T>
    {
        T LoadConfig();
    }
}
