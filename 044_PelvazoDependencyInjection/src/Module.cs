/*
 * Base for registration modules: Configure passes the builder to Load, which registers nothing
 * unless a subclass overrides it.
 */
namespace Pelvazo.DependencyInjection
{
    public abstract class Module
    {
        public void Configure(ContainerBuilder builder)
        {
            Load(builder);
        }

        protected virtual void Load(ContainerBuilder builder)
        {
        }
    }
}
