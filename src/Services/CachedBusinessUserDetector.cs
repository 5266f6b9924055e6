/*
 * Decides once per instance whether the user is business: the first call reads a stored flag if
 * one exists, otherwise queries the domain, saves the result and reports it to analytics.
 */
using Analytics;
using Analytics.Events.FVC;
using Common.Services.Interfaces;

namespace Common.Services
{
    public class CachedBusinessUserDetector : IBusinessUserDetector
    {
        private readonly IComputerDomainInformationService _computerDomainInformationService;
        private readonly IUserTypeStorage _userTypeStorage;
        private readonly IAnalytics _analytics;

        /// <summary>
        /// Null until the first detection; afterwards holds the answer for the instance's lifetime.
        /// </summary>
        private bool? _isBusinessUser;
        private readonly object _lockObject = new object();

        public CachedBusinessUserDetector(IComputerDomainInformationService computerDomainInformationService, IUserTypeStorage userTypeStorage, IAnalytics analytics)
        {
            _computerDomainInformationService = computerDomainInformationService;
            _userTypeStorage = userTypeStorage;
            _analytics = analytics;
        }

        public bool IsBusinessUser()
        {
            // Locking stops concurrent first callers from detecting, saving and reporting twice.
            lock (_lockObject)
            {
                if (!_isBusinessUser.HasValue)
                {
                    DetectBusinessUser();
                }

                return _isBusinessUser.Value;
            }
        }

        private void DetectBusinessUser()
        {
            if (!_userTypeStorage.RecordExists())
            {
                var info = _computerDomainInformationService.GetInfo();
                // A CountOfComputers above 2 means business: a count of 3 gives true, while 2 or
                // no domain gives false.
                _isBusinessUser = info != null && info.CountOfComputers > 2;
                _userTypeStorage.SaveUserType(_isBusinessUser.Value);
                // Reported only on fresh detection; the count is null when no domain was found.
                _analytics.HandleEvent(new BusinessUserDetectEvent(_isBusinessUser.Value, info?.CountOfComputers));
            }
            else
            {
                _isBusinessUser = _userTypeStorage.IsBusiness();
            }
        }
    }
}
