/*
 * AddParameter returns the implementing type T, so calls can be chained before the result is read
 * whole or split.
 */
namespace Common {
    public interface IRequester<T> where T : IRequester<T> {
        T AddParameter(string key, string value);

        string GetResult();
        string[] GetSplittedResult();
    }
}
