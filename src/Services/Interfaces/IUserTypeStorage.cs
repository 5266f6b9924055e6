/*
 * Persists the business-user flag so detection need not repeat later.
 */
namespace Common.Services.Interfaces
{
    public interface IUserTypeStorage
    {
        bool IsBusiness();
        bool RecordExists();
        void SaveUserType(bool isBusiness);
    }
}
