/*
 * Exposes pack prices for the local country, typed as T.
 */
namespace Common.Services
{
    public interface ILocalPackPricesProvider<T> where T : class
    {
        T GetLocalPackPrices();
    }
}
