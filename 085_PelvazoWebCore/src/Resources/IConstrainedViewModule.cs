/*
 * Declares a module that adds container registrations for a constrained view.
 */
using Pelvazo.DependencyInjection;

namespace Pelvazo.Web.Core.Resources
{
    public interface IConstrainedViewModule
    {
        void ConfigureForConstrainedView(ContainerBuilder builder);
    }
}
