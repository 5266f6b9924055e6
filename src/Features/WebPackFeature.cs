/*
 * Defines a time-based feature whose activation date comes either from an injected provider or
 * from a fixed built-in date.
 */
using System;

namespace Common.Features
{
    public class WebPackFeature : TimeBasedBusinessFeatureBase
    {
        private static readonly DateTime ActivationDate = new DateTime(2017, 05, 30);
        public WebPackFeature(IRegedit regedit, IBusinessFeatureActivationDateProvider featureActivationDateProvider) : base(regedit, featureActivationDateProvider)
        {
        }

        /// <summary>
        /// Without a date provider, the base class receives the fixed ActivationDate instead.
        /// </summary>
        public WebPackFeature(IRegedit regedit) : base(regedit, ActivationDate)
        {
        }
    }
}
