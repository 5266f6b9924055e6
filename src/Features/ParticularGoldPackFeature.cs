/*
 * Defines a business feature on TimeBasedBusinessFeatureBase that hands the base a fixed
 * activation date, plus either an IRegedit or null.
 */
using System;

namespace Common.Features
{
    public class ParticularGoldPackFeature : TimeBasedBusinessFeatureBase
    {
        private readonly bool? _forceApplicableValue;

        public ParticularGoldPackFeature(IRegedit regedit)
            : base(regedit, ActivationDate)
        {
        }

        public ParticularGoldPackFeature(bool forceApplicableValue)
            : base(null, ActivationDate)
        {
            _forceApplicableValue = forceApplicableValue;
        }

        protected override bool IsApplicableInternal()
        {
            // The override is null only when built from an IRegedit, so it then defaults to true.
            return _forceApplicableValue ?? true;
        }

        /// <summary>
        /// Being static, this is set before either constructor passes it to the base.
        /// </summary>
        private static readonly DateTime ActivationDate = new DateTime(2017,2,14);
    }
}
