/*
 * Runs the feature installer inside a child Autofac scope that adds DismApiModule, so
 * IFeatureManager resolves to the DISM-backed manager.
 */
using Autofac;
using Setup.WindowsFeatures.Modules;

namespace Setup.WindowsFeatures.Dism
{
    public class DismFeatureInstaller
    {
        private readonly ILifetimeScope _scope;

        public DismFeatureInstaller(ILifetimeScope scope)
        {
            _scope = scope;
        }

        public void Install()
        {
            using (var scope = _scope.BeginLifetimeScope(b =>
            {
                b.RegisterModule<DismApiModule>();
            }))
            {
                // Disposing the scope afterwards disposes its single DismSessionManager, which
                // shuts the DISM API down.
                scope.Resolve<IFeatureInstaller>().Install();
            }
        }
    }
}
