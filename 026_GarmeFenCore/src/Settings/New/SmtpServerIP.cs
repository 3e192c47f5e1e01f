/*
 * Declares the system-wide settings for mail, publishing and server names, each as a
 * single-instance class over ISystemSettingsStore. The typed base classes parse and store the
 * values as string, integer, Boolean, secure string or string list. Each class fixes its store
 * key, and the classes that implement IVisibleSystemSetting also supply category, caption and
 * description text from CoreSettingsText. Most keys equal the class name, but MasterNode and
 * MasterNodeUri do not, and their Uncached subclasses inherit those same keys.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings;

namespace GarmeFen.Core.Settings.New
{
    /// <summary>
    /// Has no DefaultValue override, so the default comes from StringSetting.
    /// </summary>
    [SingleInstance]
    public class SmtpServerIP : StringSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public SmtpServerIP(ISystemSettingsStore store)
            : base(store)
        {
        }

        public override string Key
        {
            get { return "SmtpServerIP"; }
        }

        public string Category
        {
            get { return CoreSettingsText.cMail; }
        }

        public string Caption
        {
            get { return CoreSettingsText.pSmtpServerIP; }
        }

        public string Description
        {
            get { return CoreSettingsText.pSmtpServerIP_Desc; }
        }
    }
    /// <summary>
    /// Integer setting with a default and a lower bound but no maximum override.
    /// </summary>
    [SingleInstance]
    public class SmtpPort : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public SmtpPort(ISystemSettingsStore store)
            : base(store)
        {
        }

        public override string Key
        {
            get { return "SmtpPort"; }
        }

        public string Category
        {
            get { return CoreSettingsText.cMail; }
        }

        public string Caption
        {
            get { return CoreSettingsText.pSmtpPort; }
        }

        public string Description
        {
            get { return CoreSettingsText.pSmtpPort_Desc; }
        }

        /// <summary>
        /// 25 is the standard SMTP port; it is used when nothing is stored.
        /// </summary>
        protected override int DefaultValue
        {
            get { return 25; }
        }

        /// <summary>
        /// Public override that sets the lower bound at 0, so 0 itself is an allowed value.
        /// </summary>
        public override int Minimum
        {
            get { return 0; }
        }
    }

    /// <summary>
    /// Unlike EmailDirectoryUsersOnly, this class has no DefaultValue override, so its default
    /// comes from BooleanSetting.
    /// </summary>
    [SingleInstance]
    public class SmtpEnableSsl : BooleanSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public SmtpEnableSsl(ISystemSettingsStore store)
            : base(store)
        {
        }

        public override string Key
        {
            get { return "SmtpEnableSsl"; }
        }

        public string Category
        {
            get { return CoreSettingsText.cMail; }
        }

        public string Caption
        {
            get { return CoreSettingsText.pSmtpEnableSsl; }
        }

        public string Description
        {
            get { return CoreSettingsText.pSmtpEnableSsl_Desc; }
        }
    }
    /// <summary>
    /// Stored and parsed as "True"/"False" text through BooleanSetting.
    /// </summary>
    [SingleInstance]
    public class EmailDirectoryUsersOnly : BooleanSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public EmailDirectoryUsersOnly(ISystemSettingsStore store)
            : base(store)
        {
        }

        public override string Key
        {
            get { return "EmailDirectoryUsersOnly"; }
        }

        public string Category
        {
            get { return CoreSettingsText.cMail; }
        }

        public string Caption
        {
            get { return CoreSettingsText.pEmailDirectoryUsersOnly; }
        }

        public string Description
        {
            get { return CoreSettingsText.pEmailDirectoryUsersOnly_Desc; }
        }

        /// <summary>
        /// Explicitly false when nothing is stored.
        /// </summary>
        protected override bool DefaultValue
        {
            get { return false; }
        }
    }
    [SingleInstance]
    public class SmtpAuthenticationUserName : StringSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public SmtpAuthenticationUserName(ISystemSettingsStore store)
            : base(store)
        {
        }

        public override string Key
        {
            get { return "SmtpAuthenticationUserName"; }
        }

        public string Category
        {
            get { return CoreSettingsText.cMail; }
        }

        public string Caption
        {
            get { return CoreSettingsText.pSmtpAuthenticationUserName; }
        }

        public string Description
        {
            get { return CoreSettingsText.pSmtpAuthenticationUserName_Desc; }
        }
    }
    /// <summary>
    /// Derives from SecureStringSetting rather than StringSetting; how the value is stored is
    /// decided there.
    /// </summary>
    [SingleInstance]
    public class SmtpAuthenticationUserPassword : SecureStringSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public SmtpAuthenticationUserPassword(ISystemSettingsStore store)
            : base(store)
        {
        }

        public override string Key
        {
            get { return "SmtpAuthenticationUserPassword"; }
        }

        public string Category
        {
            get { return CoreSettingsText.cMail; }
        }

        public string Caption
        {
            get { return CoreSettingsText.pSmtpAuthenticationUserPassword; }
        }

        public string Description
        {
            get { return CoreSettingsText.pSmtpAuthenticationUserPassword_Desc; }
        }
    }

    [SingleInstance]
    public class PublicationRuleFromAddress : StringSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public PublicationRuleFromAddress(ISystemSettingsStore store)
            : base(store)
        {
        }

        public override string Key
        {
            get { return "PublicationRuleFromAddress"; }
        }

        public string Category
        {
            get { return CoreSettingsText.cMail; }
        }

        public string Caption
        {
            get { return CoreSettingsText.pPublicationRuleFromAddress; }
        }

        public string Description
        {
            get { return CoreSettingsText.pPublicationRuleFromAddress_Desc; }
        }

        /// <summary>
        /// This fixed sender string is returned whenever the store holds no value.
        /// </summary>
        protected override string DefaultValue
        {
            get { return "report@example.com"; }
        }
    }
    [SingleInstance]
    public class EventEvaluationInterval : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public EventEvaluationInterval(ISystemSettingsStore store)
            : base(store)
        {
        }

        public override string Key
        {
            get { return "EventEvaluationInterval"; }
        }

        public string Category
        {
            get { return CoreSettingsText.cPublishing; }
        }

        public string Caption
        {
            get { return CoreSettingsText.pEventEvaluationInterval; }
        }

        public string Description
        {
            get { return CoreSettingsText.pEventEvaluationInterval_Desc; }
        }

        /// <summary>
        /// Defaults to 30. The class states no unit and has no Minimum override, so the base
        /// Minimum applies.
        /// </summary>
        protected override int DefaultValue
        {
            get { return 30; }
        }
    }

    /// <summary>
    /// Does not implement IVisibleSystemSetting, so it has no category, caption or description, and
    /// its stored key "EventEngineServer" differs from the class name.
    /// </summary>
    [SingleInstance]
    public class MasterNode : StringSetting<ISystemSettingsStore>
    {
        public MasterNode(ISystemSettingsStore store)
            : base(store)
        {
        }

        public override string Key => "EventEngineServer";
    }

    /// <summary>
    /// Inherits Key from MasterNode, so it reads and writes the same "EventEngineServer" entry;
    /// GetUncachedAttribute is its only difference.
    /// </summary>
    [GetUncachedAttribute]
    [SingleInstance]
    public class UncachedMasterNode : MasterNode
    {
        public UncachedMasterNode(ISystemSettingsStore store)
            : base(store)
        {
        }
    }

    /// <summary>
    /// Not visible, and it is keyed "EventEngineServerUri" rather than by its class name.
    /// </summary>
    [SingleInstance]
    public class MasterNodeUri : StringSetting<ISystemSettingsStore>
    {
        public MasterNodeUri(ISystemSettingsStore store)
            : base(store)
        {
        }

        public override string Key => "EventEngineServerUri";
    }

    /// <summary>
    /// Shares the "EventEngineServerUri" entry with MasterNodeUri and differs only by
    /// GetUncachedAttribute.
    /// </summary>
    [GetUncachedAttribute]
    [SingleInstance]
    public class UncachedMasterNodeUri : MasterNodeUri
    {
        public UncachedMasterNodeUri(ISystemSettingsStore store)
            : base(store)
        {
        }
    }

    /// <summary>
    /// Holds a list of strings under the single key "BackgroundTaskServers", with no default
    /// override and no visible texts.
    /// </summary>
    [SingleInstance]
    public class BackgroundTaskServers : StringListSetting<ISystemSettingsStore>
    {
        public BackgroundTaskServers(ISystemSettingsStore store)
            : base(store)
        {
        }

        public override string Key => "BackgroundTaskServers";
    }
}
