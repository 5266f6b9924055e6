/*
 * Stores the business-user flag as one value named IsBusiness through IRegedit sessions, opening a
 * read-only session for checks and reads and a writable one for saves.
 */
using Common.Services.Interfaces;
using Common.Tools;

namespace Common.Services
{
    public class UserTypeStorage : IUserTypeStorage
    {
        private readonly IRegedit _regedit;
        private const string RegistryKeyName = "IsBusiness";

        public UserTypeStorage(IRegedit regedit)
        {
            _regedit = regedit;
        }

        public bool RecordExists()
        {
            using (var session = _regedit.OpenReadonlySession())
                return session.KeyExists(RegistryKeyName);
        }

        public void SaveUserType(bool isBusiness)
        {
            using (var session = _regedit.OpenSession())
                session.SetValue(RegistryKeyName, isBusiness);
        }

        /// <summary>
        /// Passes false along with the name; the cached detector calls RecordExists before this
        /// read.
        /// </summary>
        public bool IsBusiness()
        {
            using (var session = _regedit.OpenReadonlySession())
                return session.GetValue(RegistryKeyName, false);
        }
    }
}
