using System;

namespace Common.Features
{
    /// <summary>
    /// Applies to installations made on or after the activation date, as the product's
    /// installation date in the registry tells. Built without an IRegedit, a feature answers
    /// IsApplicableInternal alone.
    /// </summary>
    public abstract class TimeBasedBusinessFeatureBase : IBusinessFeature
    {
        private const string InstallationDateKey = "InstallationDate";

        private readonly IRegedit _regedit;
        private readonly Func<DateTime> _activationDate;

        protected TimeBasedBusinessFeatureBase(IRegedit regedit, DateTime activationDate)
        {
            _regedit = regedit;
            _activationDate = () => activationDate;
        }

        protected TimeBasedBusinessFeatureBase(IRegedit regedit, IBusinessFeatureActivationDateProvider featureActivationDateProvider)
        {
            _regedit = regedit;
            _activationDate = featureActivationDateProvider.GetActivationDate;
        }

        public bool IsApplicable()
        {
            return IsApplicableInternal() && (_regedit == null || GetInstallationDate() >= _activationDate());
        }

        protected virtual bool IsApplicableInternal()
        {
            return true;
        }

        private DateTime GetInstallationDate()
        {
            using (var session = _regedit.OpenReadonlySession())
            {
                // Kept as DateTime.ToBinary; -1 marks an absent value, which is a new installation.
                var rawValue = session.GetValue(InstallationDateKey, -1L);
                return rawValue == -1L ? DateTime.Now : DateTime.FromBinary(rawValue);
            }
        }
    }
}
