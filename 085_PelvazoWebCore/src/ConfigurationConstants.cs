/*
 * Declares five settings that each hold a Guid in the system settings store, with one class per
 * stored key and every value flagged as secure. The classes differ only in their key string.
 * Reading and storing the value come from GuidSetting, and these classes supply just the key and
 * the secure flag.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;

namespace Pelvazo.Web.Core
{
    /// <summary>
    /// SingleInstance has Autofac register the class once, so every consumer that resolves it gets
    /// the same setting object.
    /// </summary>
    [SingleInstance]
    public class RouterAuthenticationToken : GuidSetting<ISystemSettingsStore>
    {
        public RouterAuthenticationToken(ISystemSettingsStore store) : base(store)
        {
        }
        /// <summary>
        /// This is the lookup name in the store, so renaming it points the setting at a different
        /// stored value.
        /// </summary>
        public override string Key => "RouterAuthenticationToken";
        /// <summary>
        /// Marks the value as secure for GuidSetting, which decides what that flag changes.
        /// </summary>
        public override bool IsSecureSetting => true;
    }

    [SingleInstance]
    public class DataGatewayConsumerToken : GuidSetting<ISystemSettingsStore>
    {
        public DataGatewayConsumerToken(ISystemSettingsStore store) : base(store)
        {
        }
        public override string Key => "DataGatewayConsumerToken";
        public override bool IsSecureSetting => true;
    }

    [SingleInstance]
    public class DataSourceConsumerToken : GuidSetting<ISystemSettingsStore>
    {
        public DataSourceConsumerToken(ISystemSettingsStore store) : base(store)
        {
        }
        public override string Key => "DataSourceConsumerToken";
        public override bool IsSecureSetting => true;
    }

    [SingleInstance]
    public class LoggingCallerToken : GuidSetting<ISystemSettingsStore>
    {
        public LoggingCallerToken(ISystemSettingsStore store) : base(store)
        {
        }
        public override string Key => "LoggingCallerToken";
        public override bool IsSecureSetting => true;
    }

    [SingleInstance]
    public class LoggingCalleeToken : GuidSetting<ISystemSettingsStore>
    {
        public LoggingCalleeToken(ISystemSettingsStore store) : base(store)
        {
        }
        public override string Key => "LoggingCalleeToken";
        public override bool IsSecureSetting => true;
    }
}
