/*
 * Bundles an advertising page's view model, its name and a callback taking a bool that sets
 * whether the page is visible.
 */
using System;
using Common.Advertising.Pages.ViewModel;

namespace Common.Advertising.ViewModel
{
	class PageState
	{
		public AdvertisingPageViewModelBase ViewModel { get; private set; }
		public string Name { get; private set; }

		public Action<bool> SetVisibility { get; private set; }

		public PageState(AdvertisingPageViewModelBase viewModel, string name, Action<bool> setVisibility)
		{
			ViewModel = viewModel;
			Name = name;
			SetVisibility = setVisibility;
		}
	}
}
