/*
 * Wraps a library Module in an Autofac Module: when Autofac loads it, Load hands the module an
 * AutofacContainerBuilder over Autofac's builder, so its registrations land there.
 */
namespace Pelvazo.DependencyInjection.Autofac
{
    using global::Autofac;

    internal class AutofacModule : Module
    {
        private readonly DependencyInjection.Module _module;

        public AutofacModule(DependencyInjection.Module module)
        {
            _module = module;
        }

        protected override void Load(ContainerBuilder builder)
        {
            _module.Configure(new AutofacContainerBuilder(builder));
        }
    }
}
