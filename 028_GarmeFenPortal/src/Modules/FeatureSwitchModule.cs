using GarmeFen.Portal.Helpers;
using Pelvazo.DependencyInjection;
using Pelvazo.FeatureSwitching;

namespace GarmeFen.Portal.Modules
{
    /// <summary>
    /// A module for registering the feature switch override providers.
    /// </summary>
    public class FeatureSwitchModule : Module
    {
        /// <summary>
        /// Load method for the FeatureSwitchModule.
        /// </summary>
        /// <param name="builder">The ContainerBuilder instance.</param>
        protected override void Load(ContainerBuilder builder)
        {
            // Registered once for the lifetime of the container. The five providers are resolved a
            // single time here and then shared by every request.
            builder.Register(context =>
            {
                // The arguments are given in a fixed order: session cookie, request, application
                // settings, embedded mode, then debug build. Changing that order may change which
                // override applies when more than one provider sets the same switch.
                return new CompositeFeatureSwitchOverrideProvider(
                    context.Resolve<SessionCookieOverrideProvider>(),
                    context.Resolve<RequestOverrideProvider>(),
                    context.Resolve<ApplicationSettingsFeatureSwitchOverrideProvider>(),
                    context.Resolve<EmbeddedFeatureSwitchOverrideProvider>(),
                    context.Resolve<DebugBuildOverrideProvider>());
            })
            .SingleInstance()
            .As<IFeatureSwitchOverrideProvider>();
        }
    }
}
