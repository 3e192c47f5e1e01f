namespace Pelvazo.Web.Core.Resources
{
    /// <summary>
    /// This is an alternative to <see cref="IViewScopeBuilderContext"/> used when the configuration does not need the <see cref="IViewState"/> to be persisted in session, is available over multiple requests or is shared between different IViewScopes
    /// </summary>
    public interface IResourceViewStateAndSessionScope
    {
        /// <summary>
        /// Builds a view scope from the given state without having to persist it in session.
        /// </summary>
        IViewScopeBuilderContext ForResourceViewStateAndSession(IResourceViewStateAndSession resourceViewStateAndSession);
    }
}
