/*
 * Tests the update-page view model base through a subclass whose status comes from a static field
 * and which counts its checks; it also tests the countdown TimerViewModel. The base reads and
 * writes the shared ApplicationSettings.Instance: the date of the last check and how many times
 * the update was shown, so each test sets both first. StartUpdateCheck runs the check in the
 * background, and the tests expect CheckForUpdateComplete only when the update should be shown.
 * They wait on that event with a timeout, or sleep, before checking.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using Common.Advertising.Pages.ViewModel;
using FmUpdater;
using Xunit;

namespace Common.Tests
{
    public class UpdatePageTests : IDisposable
    {
        /// <summary>
        /// The thread's culture, saved so Dispose can restore it after each test.
        /// </summary>
        private readonly CultureInfo _culture = Thread.CurrentThread.CurrentCulture;

        /// <summary>
        /// The pages run under a culture whose calendar is not Gregorian: the stored day must not
        /// follow it.
        /// </summary>
        public UpdatePageTests()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("th-TH");
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = _culture;
        }

        public class UpdatePage : UpdatePageViewModelBase
        {
            /// <summary>
            /// Static, so each page instance, including the one AlwaysUpdate creates, returns the
            /// status the test set.
            /// </summary>
            public static UpdateStatus Status = UpdateStatus.NeedUpdate;
            /// <summary>
            /// Counts how many times the base asked for the status.
            /// </summary>
            public int Checks;

            protected override UpdateStatus GetUpdateStatus(CultureInfo culture)
            {
                Checks++;
                return Status;
            }

            public override string TextForeground => "White";
            public override string ImageSource => "update.png";
            public override string NewVersionIsAvailable => "New version";
        }

        /// <summary>
        /// Formatted with the invariant culture, so these strings match the stored value only if
        /// the page also stores Gregorian dates.
        /// </summary>
        private static readonly string Yesterday = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        private static readonly string Today = DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

        /// <summary>
        /// Sets the shared settings the page reads; an empty lastCheckUpdate means no check has
        /// been recorded yet.
        /// </summary>
        private static void Settings(string lastCheckUpdate, int shownTimes)
        {
            ApplicationSettings.Instance.Culture = "en-US";
            ApplicationSettings.Instance.LastCheckUpdate = lastCheckUpdate;
            ApplicationSettings.Instance.UpdateAlreadyShownTimes = shownTimes;
        }

        /// <summary>
        /// Subscribes before starting the check, so an event raised quickly is not missed; returns
        /// false if no event arrives within the timeout.
        /// </summary>
        private static bool CheckCompletes(UpdatePageViewModelBase page, int milliseconds)
        {
            var completed = new ManualResetEventSlim();
            page.CheckForUpdateComplete += (sender, args) => completed.Set();
            page.StartUpdateCheck();
            return completed.Wait(milliseconds);
        }

        [Fact]
        public void NewVersionIsShownAtMostTwice()
        {
            // The last check was yesterday and the count is 0, so the check runs and reports
            // NeedUpdate.
            Settings(Yesterday, 0);
            UpdatePage.Status = UpdateStatus.NeedUpdate;
            var page = new UpdatePage();
            Assert.True(CheckCompletes(page, 5000));
            Assert.True(page.NeedToShow());

            // NeedToShow turns false only after the second Show, and UnShow takes one display
            // back, so it is true again; the stored date stays at yesterday while the update is
            // pending.
            page.Show();
            Assert.True(page.NeedToShow());
            page.Show();
            Assert.False(page.NeedToShow());
            page.UnShow();
            Assert.True(page.NeedToShow());
            Assert.Equal(Yesterday, ApplicationSettings.Instance.LastCheckUpdate);
        }

        [Fact]
        public void NewVersionShownTwiceAlreadyRaisesNothing()
        {
            Settings(Yesterday, 2);
            UpdatePage.Status = UpdateStatus.NeedUpdate;
            var page = new UpdatePage();
            // With the count already at 2, the status is still fetched once, but no event is
            // raised.
            Assert.False(CheckCompletes(page, 1000));
            Assert.Equal(1, page.Checks);
            Assert.False(page.NeedToShow());
        }

        [Fact]
        public void FirstRunOnlyRecordsToday()
        {
            // An empty date makes the constructor store today's date, so the later
            // StartUpdateCheck finds today and skips the check.
            Settings("", 0);
            var page = new UpdatePage();
            Assert.Equal(Today, ApplicationSettings.Instance.LastCheckUpdate);
            page.StartUpdateCheck();
            // The pause gives any background check time to run before Checks is read.
            Thread.Sleep(300);
            Assert.Equal(0, page.Checks);
        }

        [Fact]
        public void CheckedTodayChecksNothing()
        {
            Settings(Today, 0);
            var page = new UpdatePage();
            page.StartUpdateCheck();
            Thread.Sleep(300);
            Assert.Equal(0, page.Checks);
        }

        [Fact]
        public void UpToDateStoresTodayAndResetsTheCount()
        {
            Settings(Yesterday, 1);
            // UpToDate raises no event; it stores today as the check date and sets the shown count
            // back to 0.
            UpdatePage.Status = UpdateStatus.UpToDate;
            var page = new UpdatePage();
            Assert.False(CheckCompletes(page, 1000));
            Assert.Equal(Today, ApplicationSettings.Instance.LastCheckUpdate);
            Assert.Equal(0, ApplicationSettings.Instance.UpdateAlreadyShownTimes);
            Assert.False(page.NeedToShow());
        }

        [Fact]
        public void AlwaysUpdateBorrowsThePageAndReportsAnUpdateAfterItsWait()
        {
            Settings(Today, 0);
            // AlwaysUpdate takes ImageSource from an UpdatePage. Although today's check is already
            // recorded, it reports an update, but only after an internal wait, so NeedToShow is
            // false at first and the timeout is 10 s.
            var page = new AlwaysUpdate<UpdatePage>();
            Assert.Equal("update.png", page.ImageSource);
            Assert.False(page.NeedToShow());
            Assert.True(CheckCompletes(page, 10000));
            Assert.True(page.NeedToShow());
        }

        [Fact]
        public void TimerCountsDownToItsDeadline()
        {
            // 3725 s is 1 h 2 min 5 s, so at the first Hours change the timer shows 01 and 02, and
            // the seconds, by then below 05, start with 0.
            var timer = new TimerViewModel(DateTime.UtcNow.AddSeconds(3725));
            var ticked = new ManualResetEventSlim();
            timer.PropertyChanged += (sender, args) => { if (args.PropertyName == "Hours") ticked.Set(); };
            Assert.True(ticked.Wait(3000));
            Assert.Equal("01", timer.Hours);
            Assert.Equal("02", timer.Minutes);
            Assert.StartsWith("0", timer.Seconds);
        }

        [Fact]
        public void TimerPastItsDeadlineStops()
        {
            // The deadline has already passed, so no property change is raised within 1.5 s and
            // the seconds show 00.
            var timer = new TimerViewModel(DateTime.UtcNow.AddSeconds(-1));
            var changes = 0;
            timer.PropertyChanged += (sender, args) => changes++;
            Thread.Sleep(1500);
            Assert.Equal(0, changes);
            Assert.Equal("00", timer.Seconds);
        }
    }
}
