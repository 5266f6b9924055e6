/*
 * Checks that the cached detector reports its first detection once as an analytics event and
 * stores it in the registry. Later detectors then answer from the stored record and raise no
 * events.
 */
using System;
using Analytics;
using Analytics.Events.FVC;
using Common.Services;
using Xunit;

namespace Common.Tests
{
    public class BusinessUserDetectionTests : RegistryTestBase
    {
        private CachedBusinessUserDetector CreateDetector(IAnalytics analytics)
        {
            // Every detector uses the test's registry path, so a second detector sees what the
            // first one stored.
            return new CachedBusinessUserDetector(new ComputerDomainInformationService(), new UserTypeStorage(new Regedit(RegistryPath)), analytics);
        }

        [Fact]
        public void FirstDetectionIsRecordedAndReportedOnce()
        {
            var analytics = new RecordingAnalytics();
            Assert.False(CreateDetector(analytics).IsBusinessUser());
            var detected = Assert.IsType<BusinessUserDetectEvent>(Assert.Single(analytics.Events));
            Assert.False(detected.IsBusiness);
            // On this machine the detection is non-business, and the event carries no computer
            // count.
            Assert.Null(detected.CountOfComputers);

            var later = new RecordingAnalytics();
            Assert.False(CreateDetector(later).IsBusinessUser());
            Assert.Empty(later.Events);
        }

        [Fact]
        public void StoredBusinessRecordIsReadBack()
        {
            // With true stored beforehand, the true answer can only come from the record.
            new UserTypeStorage(new Regedit(RegistryPath)).SaveUserType(true);
            var analytics = new RecordingAnalytics();
            Assert.True(CreateDetector(analytics).IsBusinessUser());
            Assert.Empty(analytics.Events);
        }
    }
}
