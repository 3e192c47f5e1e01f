/*
 * Presents the root Autofac scope as the library's IContainer; every member comes from
 * AutofacLifetimeScope.
 */
namespace Pelvazo.DependencyInjection.Autofac
{
    internal class AutofacContainer : AutofacLifetimeScope, IContainer
    {
        public AutofacContainer(global::Autofac.ILifetimeScope container) : base(container)
        {
        }
    }
}
