namespace Common.Models
{
    /// <summary>
    /// A presenter of a window; declared for the presenters' implementers.
    /// </summary>
    public interface IPresenter
    {
    }
}
