/*
 * Builds the mega-pack ad view model with a countdown timer whose deadline is kept in the registry
 * through MegapackHelper. A new deadline is only created when none is stored, so the countdown
 * carries on instead of restarting. The ad is shown only while time is left and the base checks
 * agree.
 */
using System;
using Common.Services;
using Common.Tools;
using GAnalytics.GAnalytics;

namespace Common.Advertising.Pages.ViewModel
{
    public class MegaPackWithTimerViewModel : MegaPackViewModel
    {
        public TimerViewModel TimerViewModel { get; }

        public MegaPackWithTimerViewModel(IBannerEmergenceDeterminator megaPackBannerEmergenceDeterminator, IDelayedGAnalyticsCollectorWithMapping delayedCollector, MegaPackAdvertisingTextProvider megaPackAdvertisingTextProvider)
            : base(megaPackBannerEmergenceDeterminator, delayedCollector, megaPackAdvertisingTextProvider)
        {
            var helper = new MegapackHelper();
            var deadline = helper.GetMegapackDeadLine();
            // DateTime.MinValue means no deadline is stored. In that case a deadline 2000 seconds
            // (about 33 minutes) from now is saved, and later constructions reuse it.
            if (deadline == DateTime.MinValue)
            {
                deadline = DateTime.UtcNow + TimeSpan.FromSeconds(2000);
                helper.SetMegapackDeadLine(deadline);
            }

            TimerViewModel = new TimerViewModel(deadline);
        }

        public override bool NeedToShow()
        {
            // The time check runs first, so after the deadline passes the base check is skipped
            // and the ad stays hidden.
            return (TimerViewModel.DeadlineUtc - DateTime.UtcNow).TotalSeconds > 0 && base.NeedToShow();
        }
    }
}
