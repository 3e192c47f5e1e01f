/*
 * Registers the installer pipeline and every feature class with Autofac. The installer, the
 * provider, the regiis runner and the Windows version check are bound to their interfaces.
 * DismFeatureInstaller is registered as itself and supplies the DISM parts only inside its own
 * child scope.
 */
using Autofac;
using Setup.WindowsFeatures.Dism;

namespace Setup.WindowsFeatures.Modules
{
    public class WindowsFeaturesModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<RequiredFeaturesProvider>().As<IRequiredFeaturesProvider>();
            builder.RegisterType<FeatureInstaller>().As<IFeatureInstaller>();

            builder.RegisterType<AspNetRegiis>().As<IAspNetRegiis>();
            builder.RegisterType<DismFeatureInstaller>().AsSelf();
            builder.RegisterType<WindowsVersion>().As<IWindowsVersion>();

            RegisterFeatures(builder);
        }

        private void RegisterFeatures(ContainerBuilder builder)
        {
            RegisterFeature<NetFx4Feature>(builder);
            RegisterFeature<IisFeature>(builder);
            RegisterFeature<IsapiFeature>(builder);
            RegisterFeature<AspNetFeature>(builder);
            RegisterFeature<WindowsAuthenticationFeature>(builder);
            RegisterFeature<DynamicCompressionFeature>(builder);
            RegisterFeature<ApplicationInitializationFeature>(builder);
            RegisterFeature<WebSocketsFeature>(builder);
        }

        private void RegisterFeature<T>(ContainerBuilder builder) where T : IFeature
        {
            // As<IFeature> puts each feature in the collection that RequiredFeaturesProvider
            // receives. AsSelf lets features take concrete ones, such as IisFeature, as
            // constructor parameters.
            builder.RegisterType<T>().As<IFeature>().AsSelf();
        }
    }
}
