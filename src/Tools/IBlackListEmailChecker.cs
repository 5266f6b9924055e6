/*
 * Contract that reports whether an email is absent from a blacklist for a given program.
 */
namespace Common.Tools {
    public interface IBlackListEmailChecker {
        bool EmailIsNotInBlackList(string email, string shortProgramName);
    }
}
