/*
 * Registers the DISM-backed feature manager and its helpers. DismFeatureInstaller loads this
 * module into a child scope, so that scope holds one shared session manager.
 */
using Autofac;
using Setup.WindowsFeatures.Dism;

namespace Setup.WindowsFeatures.Modules
{
    public class DismApiModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<DismSessionManager>().SingleInstance();
            builder.RegisterType<DismFeatureManager>().As<IFeatureManager>();
            builder.RegisterType<DismCommandLineExecutor>();
        }
    }
}
