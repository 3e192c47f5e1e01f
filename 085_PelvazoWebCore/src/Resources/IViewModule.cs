using Pelvazo.DependencyInjection;

namespace Pelvazo.Web.Core.Resources
{
    /// <summary>
    /// A module to be loaded with a <see cref="IViewScopeBuilderResourceTypeContext"/>
    /// </summary>
    public interface IViewModule
    {
        /// <summary>
        /// Adds registrations to a view's scope container.
        /// </summary>
        void ConfigureForView(ContainerBuilder builder);
    }
}
