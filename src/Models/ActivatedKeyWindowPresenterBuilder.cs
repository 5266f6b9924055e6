/*
 * Declares a fluent builder contract for a presenter: each configuration method returns the
 * builder so that calls can chain, and Build returns the resulting IPresenter.
 */
using System;
using Common.Features;
using Common.Models;

namespace Common.Models
{
    public interface IActivatedKeyWindowPresenterBuilder
    {
        IActivatedKeyWindowPresenterBuilder WithTitle(string windowTitle);
        IActivatedKeyWindowPresenterBuilder WithKey(string licenseKey);
        IActivatedKeyWindowPresenterBuilder WithOwner(object owner);
        IActivatedKeyWindowPresenterBuilder WithCondition(Func<bool> conditionPredicate);
        IActivatedKeyWindowPresenterBuilder IfFeatureIsAplicable(IBusinessFeature feature);
        /// <summary>
        /// Takes a presenter that exposes the settable Owner and DataContext declared below.
        /// </summary>
        IActivatedKeyWindowPresenterBuilder WithBindablePresenter(IBindablePresenter presenter);
        IActivatedKeyWindowPresenterBuilder WithConditionNotMetAction(Action conditionNotMetAction);
        IPresenter Build();
    }

    /// <summary>
    /// Extends IPresenter with two read-write object properties, Owner and DataContext.
    /// </summary>
    public interface IBindablePresenter : IPresenter
    {
        object Owner { get; set; }
        object DataContext { get; set; }
    }
}
