/*
 * Analytics event hit with the fixed category constant and a caller-supplied action.
 */
using GAnalytics.Parameters.Events;

namespace Common.Statistics {
    public class UnblockMP3EventHit : EventHit {
        private const string _category = "to MP3";

        public UnblockMP3EventHit(string action)
            : base(_category, action) {
        }
    }
}
