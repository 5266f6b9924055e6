/*
 * Contract for advertising pages: whether to display, plus show and hide hooks.
 */
using Common.ViewModels;

namespace Common.Advertising.Pages.ViewModel
{
	public abstract class AdvertisingPageViewModelBase:ViewModelBase
	{
		public abstract bool NeedToShow();

		public abstract void Show();

		public abstract void UnShow();
	}
}
