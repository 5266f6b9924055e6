/*
 * Contract for a yes-or-no check of a single key string.
 */
namespace Common {
    public interface IValidator {
        bool Check(string key);
    }
}
