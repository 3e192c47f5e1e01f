/*
 * Registers settings access: an organization settings store made on each resolve from the store
 * factory for the resolved OrganizationId, and the application settings taken from
 * PersistedApplicationSettings.Current.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Modules;
using Pelvazo.DependencyInjection;
using GarmeFen.Core.Persistence.Sql;
using GarmeFen.Core.Security;

namespace GarmeFen.Portal.Modules
{
    public class SettingsModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            RegisterOrgSettingsStore(builder);
            // Current is read on the first resolve only; SingleInstance keeps that object
            // afterwards even if Current changes.
            builder.Register(c => PersistedApplicationSettings.Current).AsSelf().As<IApplicationSettings>().SingleInstance();
        }

        private static void RegisterOrgSettingsStore(ContainerBuilder builder)
        {
            builder.Register(c => c.Resolve<IOrganizationSettingStoreFactory>()
                                   .CreateStore(c.Resolve<OrganizationId>()))
                   .As<IOrgSettingsStore>();
        }
    }
}
