/*
 * Defines a feature on TimeBasedBusinessFeatureBase with a fixed activation date, built either
 * from an IRegedit or with a forced applicable value.
 */
using System;
using Common;

namespace Common.Features
{
    public class SuperSpeedPackFeature : TimeBasedBusinessFeatureBase
    {
        private readonly bool? _forceApplicableValue;
        private static readonly DateTime _featureActivationDate = new DateTime(2017, 4, 19);

        public SuperSpeedPackFeature(IRegedit regedit)
            : base(regedit, _featureActivationDate)
        {
        }

        /// <summary>
        /// Gives the base a null IRegedit and stores the forced answer.
        /// </summary>
        public SuperSpeedPackFeature(bool forceApplicableValue)
            : base(null, _featureActivationDate)
        {
            _forceApplicableValue = forceApplicableValue;
        }

        protected override bool IsApplicableInternal()
        {
            // Null only in the IRegedit constructor, which then yields true.
            return _forceApplicableValue ?? true;
        }
    }
}
