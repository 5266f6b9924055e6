/*
 * Concrete builder that passes itself as the generic argument of its base; its constructors
 * forward the user id, with or without an existing collector.
 */
using System;
using Common.Statistics.ContentDownload;
using Common.Statistics.HddStatistics.DravotoStatisticsMessages;
using Common.Statistics.QualityStatistics;

namespace Common.Statistics {
    public class StatisticsCollectorBuilder : StatisticsCollectorBuilderAbstract<StatisticsCollectorBuilder> {
        private Guid _userId = Guid.Empty;

        public StatisticsCollectorBuilder(IAdvancedStatisticsCollector collector, Guid userId)
            : base(collector, userId) {
        }

        public StatisticsCollectorBuilder(Guid userId)
            : base(userId) {
        }

        /// <summary>
        /// Gives the base this instance, typed as the derived builder.
        /// </summary>
        protected override StatisticsCollectorBuilder This {
            get { return this; }
        }
    }
}
