/*
 * Declares a factory whose single method, Create, returns an IKeyActivatedPresenter.
 */
using Common.Features;
using Common.Models;

namespace Common.Models
{
    public interface IKeyActivatedPresenterFactory
    {
        IKeyActivatedPresenter Create();
    }
}
