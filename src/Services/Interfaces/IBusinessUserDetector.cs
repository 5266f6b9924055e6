/*
 * Single query answering whether the current user counts as business.
 */
namespace Common.Services.Interfaces
{
    public interface IBusinessUserDetector
    {
        bool IsBusinessUser();
    }
}
