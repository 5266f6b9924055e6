/*
 * Tests small helpers: a throttler that spaces out actions and drops calls, a validator that maps
 * the validator accepting a key to an object, an applier that runs actions by key, a week-start
 * extension, an MD5 helper and the business-user detector. Each test builds its own objects.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Common.Experiments.Tools;
using Common.Services;
using Common.Tools;
using Common.Tools.LicenseValidation;
using Xunit;

namespace Common.Tests
{
    public class ToolsTests
    {
        /// <summary>
        /// Test validator that accepts any key starting with the given prefix.
        /// </summary>
        private class PrefixValidator : IValidator
        {
            private readonly string _prefix;
            public PrefixValidator(string prefix) { _prefix = prefix; }
            public bool Check(string key) { return key.StartsWith(_prefix); }
        }

        [Fact]
        public void EventThrottlerRunsTheFirstActionAtOnceAndDelaysTheNext()
        {
            // With a 300 ms interval the first Wait runs at once (the limit of 250 ms leaves some
            // slack); the second Wait blocks until 300 ms have passed, then runs its action.
            var throttler = new EventThrottler(300);
            var watch = Stopwatch.StartNew();
            var runs = 0;
            throttler.Wait(() => runs++, false);
            Assert.True(watch.ElapsedMilliseconds < 250);
            throttler.Wait(() => runs++, false);
            Assert.True(watch.ElapsedMilliseconds >= 300);
            Assert.Equal(2, runs);
        }

        [Fact]
        public void EventThrottlerDropsCallsWhileAnActionRuns()
        {
            // Interval 0 removes all waiting, so the second action can be skipped only because the
            // first one is still running on the other thread.
            var throttler = new EventThrottler(0);
            var started = new ManualResetEventSlim();
            var release = new ManualResetEventSlim();
            var thread = new Thread(() => throttler.Wait(() => { started.Set(); release.Wait(); }, false));
            thread.Start();
            // Waiting on started makes sure the first action is running before the second call;
            // release then lets it finish so the thread can be joined.
            started.Wait();
            var dropped = true;
            throttler.Wait(() => dropped = false, false);
            release.Set();
            thread.Join();
            Assert.True(dropped);
        }

        [Fact]
        public void ValidatorWithMappingMapsTheAcceptingValidator()
        {
            // Only the WEB- validator accepts WEB-1, so "web" is returned; a key that no validator
            // accepts fails Check and maps to null.
            var validator = new ValidatorWithMapping(new Dictionary<IValidator, object>
            {
                { new PrefixValidator("GOLD-"), "gold" },
                { new PrefixValidator("WEB-"), "web" }
            });
            Assert.True(validator.Check("WEB-1"));
            Assert.Equal("web", validator.GetMappedObject("WEB-1"));
            Assert.False(validator.Check("OTHER"));
            Assert.Null(validator.GetMappedObject("OTHER"));
        }

        [Fact]
        public void BehaviorsApplierRunsOnlyTheMappedAction()
        {
            var done = new List<string>();
            var applier = new BehaviorsApplier<string>(new Dictionary<string, Action> { { "A", () => done.Add("A") } });
            // "B" has no entry, so Do does nothing for it and throws nothing.
            applier.Do("A");
            applier.Do("B");
            Assert.Equal(new[] { "A" }, done);
        }

        [Fact]
        public void StartOfWeekWrapsBackToThePreviousMonday()
        {
            // From a Sunday afternoon, the Monday start lies six days back and the Sunday start is
            // the same day, both at midnight.
            var sunday = new DateTime(2026, 12, 13, 15, 30, 0);
            Assert.Equal(new DateTime(2026, 12, 7), sunday.StartOfWeek(DayOfWeek.Monday));
            Assert.Equal(new DateTime(2026, 12, 13), sunday.StartOfWeek(DayOfWeek.Sunday));
        }

        [Fact]
        public void Md5HashIsFormattedAsGuid()
        {
            // The 16 bytes of the MD5 hash come back as a Guid rather than as a hex string.
            Assert.Equal(new Guid("98500190-d23c-b04f-d696-3f7d28e17f72"), ComputerHashCalculator.CalculateMd5Hash("abc"));
        }

        [Fact]
        public void ComputerOutsideAnyDomainIsNoBusinessUser()
        {
            // On a machine that is in no domain, GetInfo gives null, and the detector built on it
            // reports no business user.
            var service = new ComputerDomainInformationService();
            Assert.Null(service.GetInfo());
            Assert.False(new BusinessUserDetector(service).IsBusinessUser());
        }
    }
}
