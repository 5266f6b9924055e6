/*
 * Contract that reports whether a key is absent from a blacklist for a given app.
 */
namespace Common.Tools {
    public interface IBlackListKeyChecker {
        bool KeyIsNotInBlackList(string key, string shortAppName);
    }
}
