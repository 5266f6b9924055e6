/*
 * Code-behind for a user control that only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using Common.Services;

namespace Common.Views.Packs
{
	public partial class AnimalPack : UserControl
	{
		public AnimalPack()
		{
			InitializeComponent();
		}
	}
}
