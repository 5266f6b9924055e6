/*
 * Classifies the user as business whenever the computer belongs to any domain, with no size
 * threshold and no caching, so each call queries the domain again.
 */
using Common.Services.Interfaces;

namespace Common.Services
{
    public class BusinessUserDetector : IBusinessUserDetector
    {
        private readonly ComputerDomainInformationService _computerDomainInformationService;

        public BusinessUserDetector(ComputerDomainInformationService computerDomainInformationService)
        {
            _computerDomainInformationService = computerDomainInformationService;
        }

        public bool IsBusinessUser()
        {
            return _computerDomainInformationService.GetInfo() != null;
        }
    }
}
