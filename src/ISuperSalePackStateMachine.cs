/*
 * Contract for a state machine advanced by passing triggers to Fire, with events for super sale
 * banner, purchase form and payment clicks.
 */
using System;
using System.Windows;
using NLog;

namespace Common {
    public interface ISuperSalePackStateMachine {
        void Fire(SuperSalePackStateMachineTrigger trigger);

        event EventHandler PurchaseFormShownOnMainPageBanner;

        event EventHandler PayPalClickedOnSuperSaleWindow;

        event EventHandler CardClickedOnSuperSaleWindow;

        event EventHandler SuperSaleBannerOnMainWindowShown;
    }
}
