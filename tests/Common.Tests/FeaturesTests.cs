/*
 * Checks when business features apply. Time-based features compare the installation date written
 * under the test registry path with their activation date. A forced value is the answer by itself.
 * A missing installation date counts as a new installation, and a provided activation date is read
 * again at each check.
 */
using System;
using Common.Features;
using Xunit;

namespace Common.Tests
{
    public class FeaturesTests : RegistryTestBase
    {
        private class ActivationDate : IBusinessFeatureActivationDateProvider
        {
            public DateTime Date;
            public DateTime GetActivationDate() { return Date; }
        }

        private Regedit Installed(DateTime date)
        {
            var regedit = new Regedit(RegistryPath);
            // Written as DateTime.ToBinary, the form that TimeBasedBusinessFeatureBase reads back.
            regedit.SetValue("InstallationDate", date.ToBinary());
            return regedit;
        }

        [Fact]
        public void FeaturesApplyToInstallationsFromTheirActivationDate()
        {
            // An installation late enough for every time-based feature checked here.
            var after = Installed(new DateTime(2017, 6, 1));
            Assert.True(new ParticularGoldPackFeature(after).IsApplicable());
            Assert.True(new SuperSalePackFeature(after).IsApplicable());
            Assert.True(new SuperSpeedPackFeature(after).IsApplicable());
            Assert.True(new WebPackFeature(after).IsApplicable());
            Assert.True(new AlwaysSayYesFeature().IsApplicable());

            // An earlier installation: SuperSalePackFeature still applies, but
            // SuperSpeedPackFeature no longer does.
            var before = Installed(new DateTime(2017, 4, 18));
            Assert.True(new SuperSalePackFeature(before).IsApplicable());
            Assert.False(new SuperSpeedPackFeature(before).IsApplicable());
        }

        [Fact]
        public void ForcedValueIsTheAnswer()
        {
            // Built without a registry, so the forced value alone decides.
            Assert.True(new ParticularGoldPackFeature(true).IsApplicable());
            Assert.False(new ParticularGoldPackFeature(false).IsApplicable());
            Assert.False(new SuperSalePackFeature(false).IsApplicable());
            Assert.False(new SuperSpeedPackFeature(false).IsApplicable());
        }

        [Fact]
        public void MissingInstallationDateIsANewInstallation()
        {
            // No InstallationDate is written here, so the base reads -1 and compares DateTime.Now
            // with the activation date.
            Assert.True(new WebPackFeature(new Regedit(RegistryPath)).IsApplicable());
        }

        [Fact]
        public void ProvidedActivationDateIsReadAtEachCheck()
        {
            var provider = new ActivationDate { Date = new DateTime(2017, 7, 1) };
            // The installation comes before the first activation date and equals the second; the
            // >= comparison makes the equal date count as applicable.
            var feature = new WebPackFeature(Installed(new DateTime(2017, 6, 1)), provider);
            Assert.False(feature.IsApplicable());
            // Changed after construction; the next check sees it because the provider is asked on
            // every IsApplicable.
            provider.Date = new DateTime(2017, 6, 1);
            Assert.True(feature.IsApplicable());
        }
    }
}
