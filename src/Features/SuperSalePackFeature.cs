/*
 * Defines a feature on TimeBasedBusinessFeatureBase that gives the base a fixed activation date,
 * plus either an IRegedit or null when a forced answer is supplied.
 */
using System;
using Common;

namespace Common.Features
{
    /// <summary>
    /// Super Sale Pack (jan 2017)
    /// </summary>
    public class SuperSalePackFeature : TimeBasedBusinessFeatureBase
    {
        private readonly bool? _forceApplicableValue;
        private static readonly DateTime _featureActivationDate = new DateTime(2017, 1, 17);

        public SuperSalePackFeature(IRegedit regedit)
            : base(regedit, _featureActivationDate)
        {
        }

        /// <summary>
        /// Passes null for the IRegedit; the given value becomes what IsApplicableInternal returns.
        /// </summary>
        public SuperSalePackFeature(bool forceApplicableValue)
            : base(null, _featureActivationDate)
        {
            _forceApplicableValue = forceApplicableValue;
        }

        protected override bool IsApplicableInternal()
        {
            // Without a forced value, that is when built from an IRegedit, the answer is true.
            return _forceApplicableValue ?? true;
        }
    }
}
