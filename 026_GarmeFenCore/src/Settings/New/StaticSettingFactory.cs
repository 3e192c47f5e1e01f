using System;
using Autofac;
using GarmeFen.Core.Persistence.Sql;
using GarmeFen.Core.Security;

namespace GarmeFen.Core.Settings.New
{
    /// <summary>
    /// Settings for code the container doesn't build (resource classes, static helpers): read from the global scope
    /// the portal sets at start (Global.asax calls <see cref="SetGlobalScope"/>).
    /// </summary>
    public static class StaticSettingFactory
    {
        private static ILifetimeScope _globalScope;

        public static void SetGlobalScope(ILifetimeScope globalScope)
        {
            _globalScope = globalScope;
        }

        private static ILifetimeScope GlobalScope =>
            _globalScope ?? throw new InvalidOperationException("The settings' global scope has not been set.");

        /// <summary>A system setting, as the container gives it.</summary>
        public static T GetSystemSetting<T>() where T : ISetting => GlobalScope.Resolve<T>();

        /// <summary>An organisation's setting, over that organisation's settings store.</summary>
        public static T GetOrgSetting<T>(OrganizationId organizationId) where T : ISetting<IOrgSettingsStore> =>
            GlobalScope.Resolve<IOrganizationSettingFactory>().GetSetting<T>(organizationId);

        /// <summary>The system settings store of the global scope, looked up on each call.</summary>
        public class StaticSystemSettingsStore : ISystemSettingsStore
        {
            private static ISystemSettingsStore Store => GlobalScope.Resolve<ISystemSettingsStore>();

            public string GetSetting(ISetting setting) => Store.GetSetting(setting);

            public void RemoveSetting(string key) => Store.RemoveSetting(key);

            public void ChangeSettings(Action<ISettingWriter> doChanges) => Store.ChangeSettings(doChanges);
        }
    }
}
