
namespace Pelvazo.Web.Core.Resources
{
    /// <summary>
    /// <see cref="IViewState"/> will be retrievable from <see cref="IHttpContext"/> for the duration of the <see cref="IViewScopeBuilderContext"/>
    /// </summary>
    public interface IViewState
    {
        /// <summary>
        /// The key under which this state is stored.
        /// </summary>
        ViewStateKey ViewStateKey { get; }
    }
}
