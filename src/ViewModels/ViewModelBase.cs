using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Common.ViewModels
{
	/// <summary>
	/// Base of the view models that views bind to.
	/// </summary>
	public abstract class ViewModelBase : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
