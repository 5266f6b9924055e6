using System.Windows;
using System.Windows.Controls;

namespace Common.Advertising.Pages.View
{
	/// <summary>
	/// Interaction logic for GoldPackPage.xaml
	/// </summary>
	public partial class GoldPackPage
	{
		/// <summary>
		/// Only loads the XAML; the named controls are created by InitializeComponent.
		/// </summary>
		public GoldPackPage()
		{
			InitializeComponent();
		}
	}
}
