/*
 * Declares a presenter whose configuration methods each return IKeyActivatedPresenter, so settings
 * chain and the configured object is itself an IPresenter.
 */
using System;
using System.Windows;
using Common.Features;
using Dravoto.CustomControls;

namespace Common.Models
{

    public interface IKeyActivatedPresenter : IPresenter
    {
        IKeyActivatedPresenter WithTitle(string windowTitle);
        IKeyActivatedPresenter WithKey(string licenseKey);
        IKeyActivatedPresenter WithCondition(Func<bool> conditionPredicate);
        IKeyActivatedPresenter WithAlternativeAction(Action alternativeAction);
        IKeyActivatedPresenter IfFeatureIsAplicable(IBusinessFeature feature);
    }
}
