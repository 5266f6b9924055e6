/*
 * Declares navigation keyed by view model: it opens or closes views by view-model instance or
 * type, and raises an event when a window is shown.
 */
using System;
using System.Windows;


namespace Common.Services.Interfaces
{
    public interface INavigator
    {
        void NavigateTo<T>(T viewModel);
        void Close<T>(T viewModel);
        void Close(Type viewModel);
        event Action<object> WindowShown;
    }
}
