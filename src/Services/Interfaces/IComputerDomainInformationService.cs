/*
 * Returns domain details; callers here treat null as no domain.
 */
namespace Common.Services.Interfaces
{
    public interface IComputerDomainInformationService
    {
        DomainInformation GetInfo();
    }
}
