using System;

namespace Common.Features
{
    /// <summary>
    /// Gives the date from which a feature applies to new installations.
    /// </summary>
    public interface IBusinessFeatureActivationDateProvider
    {
        DateTime GetActivationDate();
    }
}
