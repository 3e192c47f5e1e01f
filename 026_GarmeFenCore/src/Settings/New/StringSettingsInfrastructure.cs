/*
 * Declares the individual configuration values the application reads and writes. Each one is a
 * small class that binds a storage key, a default, optional bounds and display text onto a generic
 * setting base typed by its store and value type. The store interface arrives through the
 * constructor and goes straight to the base class. The classes here only override keys, defaults,
 * limits, flags and conversion hooks. Classes that implement IVisibleSystemSetting also supply a
 * category, caption and description from CoreSettingsText. Every system-store setting carries
 * SingleInstance, while the two organisation-store settings carry InstancePerDependency.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Settings.New
{
    /// <summary>
    /// Number of members allowed in the slicer per publication when using a BI
    /// Publication report from the web site.
    /// </summary>
    [SingleInstance]
    public class PublicationMaxSlicerMembers : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        /// <summary>
        /// The floor is 1 and there is no Maximum override, so only the lower bound is declared
        /// here. The default of 100 is what DefaultValue supplies when nothing else is given.
        /// </summary>
        public PublicationMaxSlicerMembers(ISystemSettingsStore store)
            : base(store)
        { }

        /// <summary>
        /// The key is the name the value is stored under, not the class name. Renaming it would
        /// leave any already stored value unread under the old name.
        /// </summary>
        public override string Key
        {
            get { return "PublicationMaxSlicerMembers"; }
        }

        /// <summary>
        /// An iterator with a single yield, so the sequence holds exactly one feature name. The
        /// same name is returned by every other override of this property in this file.
        /// </summary>
        public override IEnumerable<string> RequiredLicenseFeatures
        {
            get { yield return "Feature.Reporting"; }
        }

        /// <summary>
        /// Category, Caption and Description satisfy IVisibleSystemSetting. This class and the next
        /// three all group under the publishing category.
        /// </summary>
        public string Category
        {
            get { return CoreSettingsText.cPublishing; }
        }

        public string Caption
        {
            get { return CoreSettingsText.pPublicationMaxSlicerMembers; }
        }

        public string Description
        {
            get { return CoreSettingsText.pPublicationMaxSlicerMembers_Desc; }
        }

        protected override int DefaultValue
        {
            get { return 100; }
        }

        public override int Minimum
        {
            get { return 1; }
        }
    }

    /// <summary>
    /// Allows a user to manually set they maximum amounts of model tasks to allow concurrently.
    /// If this isn't set, the publication service has an arbitrary amount of Model Tasks to
    /// work with based on when it was last started
    /// </summary>
    [SingleInstance]
    public class MaxModelTasks : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        /// <summary>
        /// The range is 1 to 20 with a default of 1. Unlike the slicer and timeout settings beside
        /// it, this one has no RequiredLicenseFeatures override.
        /// </summary>
        public MaxModelTasks(ISystemSettingsStore store)
            : base(store)
        { }

        public override string Key
        {
            get { return "MaxModelTasks"; }
        }

        public string Category
        {
            get { return CoreSettingsText.cPublishing; }
        }

        public string Caption
        {
            get { return CoreSettingsText.pMaxModelTasks; }
        }

        public string Description
        {
            get { return CoreSettingsText.pMaxModelTasks_Desc; }
        }

        protected override int DefaultValue
        {
            get { return 1; }
        }

        public override int Minimum
        {
            get { return 1; }
        }

        public override int Maximum
        {
            get { return 20; }
        }

        /// <summary>
        /// HideInCloud is overridden to true only here and in MaxPublicationRuleRecipientThreads.
        /// Every other setting in this file keeps the base value.
        /// </summary>
        public override bool HideInCloud
        {
            get { return true; }
        }
    }

    /// <summary>
    /// Defines how many threads will be spawn when running publication recipient rules online (send emails and create files).
    /// </summary>
    [SingleInstance]
    public class MaxPublicationRuleRecipientThreads : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        /// <summary>
        /// Same shape as MaxModelTasks: bounded 1 to 20, default 1, hidden in cloud, and no license
        /// feature override.
        /// </summary>
        public MaxPublicationRuleRecipientThreads(ISystemSettingsStore store)
            : base(store)
        { }

        public override string Key
        {
            get { return "MaxPublicationRuleRecipientThreads"; }
        }

        public string Category
        {
            get { return CoreSettingsText.cPublishing; }
        }

        public string Caption
        {
            get { return CoreSettingsText.pMaxPublicationRuleRecipientThreads; }
        }

        public string Description
        {
            get { return CoreSettingsText.pMaxPublicationRuleRecipientThreads_Desc; }
        }

        protected override int DefaultValue
        {
            get { return 1; }
        }

        public override int Minimum
        {
            get { return 1; }
        }

        public override int Maximum
        {
            get { return 20; }
        }

        public override bool HideInCloud
        {
            get { return true; }
        }
    }

    /// <summary>
    /// Defines how many minutes the model processor will wait for a publication run to succeed before
    /// timing out and forcing to finish.
    /// </summary>
    [SingleInstance]
    public class PublicationTimeoutMinutes : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        /// <summary>
        /// Measured in minutes, with a floor of 1, no Maximum override and a default of 15. Like
        /// PublicationMaxSlicerMembers, it lists the reporting feature as required.
        /// </summary>
        public PublicationTimeoutMinutes(ISystemSettingsStore store)
            : base(store)
        { }

        public override string Key
        {
            get { return "PublicationTimeoutMinutes"; }
        }

        public override IEnumerable<string> RequiredLicenseFeatures
        {
            get { yield return "Feature.Reporting"; }
        }

        public string Category
        {
            get { return CoreSettingsText.cPublishing; }
        }

        public string Caption
        {
            get { return CoreSettingsText.pPublicationTimeoutMinutes; }
        }

        public string Description
        {
            get { return CoreSettingsText.pPublicationTimeoutMinutes_Desc; }
        }

        protected override int DefaultValue
        {
            get { return 15; }
        }

        public override int Minimum
        {
            get { return 1; }
        }
    }

    /// <summary>
    /// The only string setting backed by the organisation store. It is created per dependency
    /// rather than as a single instance, and it does not implement IVisibleSystemSetting.
    /// </summary>
    [InstancePerDependency]
    public class ApplicationName : StringSetting<IOrgSettingsStore>
    {
        public ApplicationName(IOrgSettingsStore store)
            : base(store)
        { }

        public override string Key
        {
            get { return "ApplicationName"; }
        }
    }

    /// <summary>
    /// DatabaseId and the settings down to DebugOverrides implement no display interface. They
    /// carry only a key and, for the integer ones, a default and a floor.
    /// </summary>
    [SingleInstance]
    public class DatabaseId : StringSetting<ISystemSettingsStore>
    {
        public DatabaseId(ISystemSettingsStore store)
            : base(store)
        { }

        public override string Key
        {
            get { return "DatabaseId"; }
        }
    }

    [SingleInstance]
    public class DatabaseProductVersion : StringSetting<ISystemSettingsStore>
    {
        public DatabaseProductVersion(ISystemSettingsStore store)
            : base(store)
        { }

        public override string Key
        {
            // The stored key is ProductVersion, which differs from the class name, so any lookup
            // by key must use this string.
            get { return "ProductVersion"; }
        }
    }

    [SingleInstance]
    public class MarketingVersion : StringSetting<ISystemSettingsStore>
    {
        public MarketingVersion(ISystemSettingsStore store)
            : base(store)
        { }

        public override string Key
        {
            // Stored under ProductInformationalVersion. Search for the key, not the class name,
            // when tracing where this value is written.
            get { return "ProductInformationalVersion"; }
        }
    }

    /// <summary>
    /// DatabaseVersion, LicenseVersion and SettingsVersion share one pattern: a default of 0 and a
    /// minimum of 0. An absent value therefore reads as 0, and negative numbers sit below the
    /// declared floor.
    /// </summary>
    [SingleInstance]
    public class DatabaseVersion : IntegerSetting<ISystemSettingsStore>
    {
        public DatabaseVersion(ISystemSettingsStore store)
            : base(store)
        { }

        public override string Key
        {
            get { return "DatabaseVersion"; }
        }

        protected override int DefaultValue
        {
            get { return 0; }
        }

        public override int Minimum
        {
            get { return 0; }
        }
    }

    [SingleInstance]
    public class LicenseVersion : IntegerSetting<ISystemSettingsStore>
    {
        public LicenseVersion(ISystemSettingsStore store)
            : base(store)
        { }

        public override string Key
        {
            get { return "LicenseVersion"; }
        }

        protected override int DefaultValue
        {
            get { return 0; }
        }

        public override int Minimum
        {
            get { return 0; }
        }
    }

    [SingleInstance]
    public class SettingsVersion : IntegerSetting<ISystemSettingsStore>
    {
        public SettingsVersion(ISystemSettingsStore store)
            : base(store)
        { }

        public override string Key
        {
            get { return "SettingsVersion"; }
        }

        protected override int DefaultValue
        {
            get { return 0; }
        }

        public override int Minimum
        {
            get { return 0; }
        }
    }

    /// <summary>
    /// A plain string setting under the key DebugOverrides, with no default override and no display
    /// metadata.
    /// </summary>
    [SingleInstance]
    public class DebugOverrides : StringSetting<ISystemSettingsStore>
    {
        public DebugOverrides(ISystemSettingsStore store)
            : base(store)
        { }

        public override string Key
        {
            get { return "DebugOverrides"; }
        }
    }

    /// <summary>
    /// This and the router URL below fall under the miscellaneous category. Both override
    /// Deserialize so that the value handed back is normalised.
    /// </summary>
    [SingleInstance]
    public class ExternalUrl : StringSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public ExternalUrl(ISystemSettingsStore store)
            : base(store)
        { }

        public override string Key
        {
            get { return "ExternalUrl"; }
        }

        public string Category
        {
            get { return CoreSettingsText.cMiscellaneous; }
        }

        public string Caption
        {
            get { return CoreSettingsText.pExternalUrl; }
        }

        public string Description
        {
            get { return CoreSettingsText.pExternalUrl_Desc; }
        }

        protected override string Deserialize(string serializedValue)
        {
            // AppendTrailingSlash adds a "/" only when the text does not already end with one. So
            // "portal" comes back as "portal/", and "portal/" is returned unchanged. Callers can
            // then append a relative path without doubling or missing the separator.
            return System.Web.VirtualPathUtility.AppendTrailingSlash(serializedValue);
        }
    }

    [SingleInstance]
    public class ExternalRouterUrl : StringSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public ExternalRouterUrl(ISystemSettingsStore store)
            : base(store)
        { }

        public override string Key
        {
            get { return "ExternalRouterUrl"; }
        }

        public string Category
        {
            get { return CoreSettingsText.cMiscellaneous; }
        }

        public string Caption
        {
            get { return CoreSettingsText.pExternalRouterUrl; }
        }

        public string Description
        {
            get { return CoreSettingsText.pExternalRouterUrl_Desc; }
        }

        protected override string Deserialize(string serializedValue)
        {
            // The same trailing-slash normalisation as ExternalUrl, applied to the router address.
            return System.Web.VirtualPathUtility.AppendTrailingSlash(serializedValue);
        }
    }

    /// <summary>
    /// A boolean with no DefaultValue override, so its default comes from BooleanSetting. Its
    /// caption and description reuse the text entries named AllowInsecureExternalUrl rather than
    /// entries named after the router setting.
    /// </summary>
    [SingleInstance]
    public class AllowInsecureExternalRouterUrl : BooleanSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public AllowInsecureExternalRouterUrl(ISystemSettingsStore store)
            : base(store)
        { }

        public override string Key
        {
            get { return "AllowInsecureExternalRouterUrl"; }
        }

        public string Category
        {
            get { return CoreSettingsText.cMiscellaneous; }
        }

        public string Caption
        {
            get { return CoreSettingsText.pAllowInsecureExternalUrl; }
        }

        public string Description
        {
            get { return CoreSettingsText.pAllowInsecureExternalUrl_Desc; }
        }
    }

    /// <summary>
    /// Of the three boolean settings here, this one and PreventConsumerDefaultDrillThrough list the
    /// reporting feature as required. AllowInsecureExternalRouterUrl does not.
    /// </summary>
    [SingleInstance]
    public class AllowScriptsInRichText : BooleanSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public AllowScriptsInRichText(ISystemSettingsStore store)
            : base(store)
        { }

        public override string Key
        {
            get { return "AllowScriptsInRichText"; }
        }

        public override IEnumerable<string> RequiredLicenseFeatures
        {
            get { yield return "Feature.Reporting"; }
        }

        public string Category
        {
            get { return CoreSettingsText.cMiscellaneous; }
        }

        public string Caption
        {
            get { return CoreSettingsText.pAllowScriptsInRichText; }
        }

        public string Description
        {
            get { return CoreSettingsText.pAllowScriptsInRichText_Desc; }
        }
    }

    [SingleInstance]
    public class PreventConsumerDefaultDrillThrough : BooleanSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public PreventConsumerDefaultDrillThrough(ISystemSettingsStore store)
            : base(store)
        { }

        public override string Key
        {
            get { return "PreventConsumerDefaultDrillThrough"; }
        }

        public override IEnumerable<string> RequiredLicenseFeatures
        {
            get { yield return "Feature.Reporting"; }
        }

        public string Category
        {
            get { return CoreSettingsText.cMiscellaneous; }
        }
        
        public string Caption
        {
            get { return CoreSettingsText.pPreventConsumerDefaultDrillThrough; }
        }

        public string Description
        {
            get { return CoreSettingsText.pPreventConsumerDefaultDrillThrough_Desc; }
        }
    }

    /// <summary>
    /// Holds a MapSettings object as JSON in the organisation store under MapSettingsJsonV2, a key
    /// that does not match the class name. MapSettings.Default supplies the default value.
    /// </summary>
    [InstancePerDependency]
    public class MapSettingsSetting : JsonSetting<IOrgSettingsStore, MapSettings>
    {
        public MapSettingsSetting(IOrgSettingsStore store)
            : base(store)
        { }

        public override string Key
        {
            get { return "MapSettingsJsonV2"; }
        }

        protected override MapSettings DefaultValue
        {
            get { return MapSettings.Default; }
        }
    }

    /// <summary>
    /// Keeps a map from names to Version values in the system store. Unlike the JsonSetting
    /// classes, the conversion to and from text is written out here: each Version is turned into
    /// its string form and parsed back.
    /// </summary>
    [SingleInstance]
    public class ResourceSchemaVersions : SettingBase<ISystemSettingsStore, IReadOnlyDictionary<string, Version>>
    {
        public ResourceSchemaVersions(ISystemSettingsStore store)
            : base(store)
        { }

        public override string Key
        {
            get { return "ResourceSchemaVersionsJson"; }
        }

        protected override IReadOnlyDictionary<string, Version> DefaultValue
        {
            // Returns a new empty dictionary on each access, so two callers that receive the
            // default never hold the same instance.
            get { return new Dictionary<string, Version>(); }
        }

        protected override string Serialize(IReadOnlyDictionary<string, Version> value)
        {
            // Each Version is written through ToString, so an entry whose Version is 2.1.0 becomes
            // the JSON pair "Core": "2.1.0". The stored text holds only strings, which
            // DeserializeJson parses back.
            return Newtonsoft.Json.JsonConvert.SerializeObject(value.ToDictionary(kv => kv.Key, kv => kv.Value.ToString()));
        }

        protected override IReadOnlyDictionary<string, Version> Deserialize(string serializedValue)
        {
            // Falls back to a fresh empty dictionary when the stored JSON is the literal null,
            // because DeserializeJson returns null in that case.
            return DeserializeJson(serializedValue) ?? DefaultValue;
        }

        /// <summary>
        /// Public and static, so the raw JSON can be parsed without an instance. Unlike
        /// Deserialize, it returns null for a JSON null instead of an empty map.
        /// </summary>
        public static IReadOnlyDictionary<string, Version> DeserializeJson(string serializedValue)
        {
            var readOnlyDictionary = Newtonsoft.Json.JsonConvert.DeserializeObject<IReadOnlyDictionary<string, string>>(serializedValue);

            // Version.Parse turns "2.1" into major 2, minor 1. It throws on text it cannot read,
            // such as "abc", so a single malformed entry fails the whole conversion rather than
            // being skipped.
            return readOnlyDictionary?.ToDictionary(kv => kv.Key, kv => Version.Parse(kv.Value));
        }
    }

    /// <summary>
    /// The same JSON map of names to Versions as ResourceSchemaVersions. It is stored under a key
    /// spelled with a capital F in HotFix, which does not match the class name's casing.
    /// </summary>
    [SingleInstance]
    public class DataSourceHotfixVersion : SettingBase<ISystemSettingsStore, IReadOnlyDictionary<string, Version>>
    {
        public DataSourceHotfixVersion(ISystemSettingsStore store)
            : base(store)
        { }

        public override string Key
        {
            get { return "DataSourceHotFixVersion"; }
        }

        protected override IReadOnlyDictionary<string, Version> DefaultValue
        {
            get { return new Dictionary<string, Version>(); }
        }

        protected override string Serialize(IReadOnlyDictionary<string, Version> value)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(value.ToDictionary(kv => kv.Key, kv => kv.Value.ToString()));
        }

        protected override IReadOnlyDictionary<string, Version> Deserialize(string serializedValue)
        {
            // As in ResourceSchemaVersions, a stored JSON null becomes a new empty dictionary
            // rather than null.
            return DeserializeJson(serializedValue) ?? DefaultValue;
        }

        public static IReadOnlyDictionary<string, Version> DeserializeJson(string serializedValue)
        {
            var readOnlyDictionary = Newtonsoft.Json.JsonConvert.DeserializeObject<IReadOnlyDictionary<string, string>>(serializedValue);

            // Identical parsing to ResourceSchemaVersions.DeserializeJson: a JSON null yields
            // null, and each value goes through Version.Parse, which throws on unreadable text.
            return readOnlyDictionary?.ToDictionary(kv => kv.Key, kv => Version.Parse(kv.Value));
        }
    }

    /// <summary>
    /// A plain string setting. The matching secret setting that follows derives from
    /// SecureStringSetting rather than StringSetting.
    /// </summary>
    [SingleInstance]
    public class MYOBAppId : StringSetting<ISystemSettingsStore>
    {
        public MYOBAppId(ISystemSettingsStore store)
            : base(store)
        { }

        public override string Key
        {
            get { return "MYOBAppId"; }
        }
    }

    /// <summary>
    /// Secured by its base type, SecureStringSetting. The secret settings further down instead stay
    /// on StringSetting or JsonSetting and override IsSecureSetting.
    /// </summary>
    [SingleInstance]
    public class MYOBAppSecret : SecureStringSetting<ISystemSettingsStore>
    {
        public MYOBAppSecret(ISystemSettingsStore store)
            : base(store)
        { }

        public override string Key
        {
            get { return "MYOBAppSecret"; }
        }
    }

    /// <summary>
    /// The default is 1000 and the Maximum is 1024, with no Minimum override, so only the upper
    /// bound is declared here.
    /// </summary>
    [SingleInstance]
    public class FileUploadLimitInMegabytes : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public FileUploadLimitInMegabytes(ISystemSettingsStore store)
            : base(store)
        { }

        public override string Key
        {
            get { return "FileUploadLimitInMegabytes"; }
        }

        protected override int DefaultValue
        {
            get { return 1000; }
        }

        public override int Maximum
        {
            get { return 1024; }
        }

        public string Category
        {
            get { return CoreSettingsText.cMiscellaneous; }
        }

        public string Caption
        {
            get { return CoreSettingsText.FileUploadLimitInMegabytes_Caption; }
        }

        public string Description
        {
            get { return CoreSettingsText.FileUploadLimitInMegabytes_Description; }
        }
    }

    /// <summary>
    /// The secret for the API service / API wrapper -- for BI Execute API.
    /// </summary>
    [SingleInstance]
    public class ApiServiceSecret : StringSetting<ISystemSettingsStore>
    {
        /// <summary>
        /// Stays a StringSetting and marks itself secure through IsSecureSetting, rather than
        /// deriving from SecureStringSetting.
        /// </summary>
        public ApiServiceSecret(ISystemSettingsStore store) 
            : base(store) { }

        public override string Key
        {
            get { return "ApiServiceSecret"; }
        }

        // We want this secure
        public override bool IsSecureSetting => true;
    }

    [SingleInstance]
    public class SecurityProviderSettings : JsonSetting<ISystemSettingsStore, Security.SecurityConfiguration>
    {
        /// <summary>
        /// A JSON setting in the system store that is flagged secure, with its own default supplied
        /// below.
        /// </summary>
        public SecurityProviderSettings(ISystemSettingsStore store) 
            : base(store) { }

        public override string Key
        {
            get { return "SecurityProviderSettingsJson"; }
        }

        // We want this secure.
        public override bool IsSecureSetting
        {
            get { return true; }
        }

        /// <summary>
        /// An expression-bodied property, so every read of the default builds a new
        /// SecurityConfiguration instead of sharing one object.
        /// </summary>
        protected override Security.SecurityConfiguration DefaultValue => new Security.SecurityConfiguration();
    }

    /// <summary>
    /// Flagged secure like SecurityProviderSettings, but with no DefaultValue override, so an unset
    /// value takes whatever JsonSetting provides.
    /// </summary>
    [SingleInstance]
    public class ProvisionedAuthenticationConfiguration : JsonSetting<ISystemSettingsStore, Security.SecurityProviderConfiguration>
    {
        public ProvisionedAuthenticationConfiguration(ISystemSettingsStore store)
            : base(store)
        { }

        public override string Key
        {
            get { return "ProvisionedAuthenticationConfiguration"; }
        }

        public override bool IsSecureSetting => true;
    }

    /// <summary>
    /// Paired with AdministrationTokenExpiry, which follows. Only the token string is flagged
    /// secure, not its expiry.
    /// </summary>
    [SingleInstance]
    public class AdministrationToken : StringSetting<ISystemSettingsStore>
    {
        public AdministrationToken(ISystemSettingsStore store) 
            : base(store) { }

        public override string Key
        {
            get { return "AdministrationToken"; }
        }

        // We want this secure.
        public override bool IsSecureSetting
        {
            get { return true; }
        }
    }

    /// <summary>
    /// A DateTimeSetting with no DefaultValue override, so an unset expiry takes the base class
    /// default.
    /// </summary>
    [SingleInstance]
    public class AdministrationTokenExpiry : DateTimeSetting<ISystemSettingsStore>
    {
        public AdministrationTokenExpiry(ISystemSettingsStore store) 
            : base(store) { }

        public override string Key
        {
            get { return "AdministrationTokenExpiry"; }
        }
    }

    /// <summary>
    /// Stored under the key SecureKey and flagged secure through IsSecureSetting, in the same way
    /// as the token and API secret settings.
    /// </summary>
    [SingleInstance]
    public class SecureKeySetting : StringSetting<ISystemSettingsStore>
    {
        public SecureKeySetting(ISystemSettingsStore store)
            : base(store)
        { }

        public override string Key
        {
            get { return "SecureKey"; }
        }

        public override bool IsSecureSetting
        {
            get { return true; }
        }
    }

    /// <summary>
    /// Controls the number of AD results when querying AD.
    /// </summary>
    [SingleInstance]
    public class ActiveDirectoryLimit : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        /// <summary>
        /// The range is 1 to 1000 and the default is 500. It is grouped under the performance
        /// category, as are all the settings that follow.
        /// </summary>
        public ActiveDirectoryLimit(ISystemSettingsStore store)
            : base(store)
        { }

        public override string Key
        {
            get { return "ActiveDirectoryLimit"; }
        }

        public string Category
        {
            get { return CoreSettingsText.cPerformance; }
        }

        public string Caption
        {
            get { return CoreSettingsText.pActiveDirectoryLimit; }
        }

        public string Description
        {
            get { return CoreSettingsText.pActiveDirectoryLimit_Desc; }
        }

        protected override int DefaultValue
        {
            get { return 500; }
        }

        public override int Minimum
        {
            get { return 1; }
        }

        public override int Maximum
        {
            get { return 1000; }
        }

        public override IEnumerable<string> AffectingCacheDependencyKeys
        {
            // Yields the single cache dependency key for Active Directory searches, which ties
            // this setting to that cached data.
            get { yield return Pelvazo.Caching.CacheDependencies.ActiveDirectorySearchKey; }
        }
    }

    [SingleInstance]
    public class CacheTimeoutMinutes : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        /// <summary>
        /// Measured in minutes, with a floor of 1 and no Maximum override.
        /// </summary>
        public CacheTimeoutMinutes(ISystemSettingsStore store) 
            : base(store) { }

        public override string Key
        {
            get { return "CacheTimeoutMinutes"; }
        }

        public string Category
        {
            get { return CoreSettingsText.cPerformance; }
        }

        public string Caption
        {
            get { return CoreSettingsText.pCacheTimeoutMinutes; }
        }

        public string Description
        {
            get { return CoreSettingsText.pCacheTimeoutMinutes_Desc; }
        }

        protected override int DefaultValue
        {
            // 29 * 60 is 1740 minutes, which is 29 hours.
            get { return 29 * 60; }
        }

        public override int Minimum
        {
            get { return 1; }
        }
    }

    [SingleInstance]
    public class DefaultQueryTimeoutSeconds : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public DefaultQueryTimeoutSeconds(ISystemSettingsStore store)
            : base(store)
        { }

        public override string Key
        {
            get { return "DefaultQueryTimeoutSeconds"; }
        }

        /// <summary>
        /// The only performance setting with a signed range that also lists the reporting feature
        /// as required.
        /// </summary>
        public override IEnumerable<string> RequiredLicenseFeatures
        {
            get { yield return "Feature.Reporting"; }
        }

        public string Category
        {
            get { return CoreSettingsText.cPerformance; }
        }

        public string Caption
        {
            get { return CoreSettingsText.pDefaultQueryTimeoutSeconds; }
        }

        public string Description
        {
            get { return CoreSettingsText.pDefaultQueryTimeoutSeconds_Desc; }
        }

        protected override int DefaultValue
        {
            get { return 60; }
        }

        public override int Minimum
        {
            get { return 1; }
        }

        public override int Maximum
        {
            // 60 * 60 * 24 is 86400 seconds, one day. The default of 60 seconds sits near the
            // bottom of the 1 to 86400 range.
            get { return 60 * 60 * 24; }
        }

        /// <summary>
        /// IsDebugSetting is overridden only here in this file.
        /// </summary>
        public override bool IsDebugSetting
        {
            get { return true; }
        }
    }

    [SingleInstance]
    public class ConnectionTimeoutMinutes : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public ConnectionTimeoutMinutes(ISystemSettingsStore store)
            : base(store)
        { }

        public override string Key
        {
            get { return "ConnectionTimeoutMinutes"; }
        }

        public string Category
        {
            get { return CoreSettingsText.cPerformance; }
        }

        public string Caption
        {
            get { return CoreSettingsText.pConnectionTimeoutMinutes; }
        }

        public string Description
        {
            get { return CoreSettingsText.pConnectionTimeoutMinutes_Desc; }
        }

        protected override int DefaultValue
        {
            // 29 * 60 gives the same 1740-minute default as CacheTimeoutMinutes.
            get { return 29 * 60; }
        }

        public override int Minimum
        {
            get { return 1; }
        }

        public override int Maximum
        {
            // 60 * 24 * 365 is 525600 minutes, one 365-day year.
            get { return 60 * 24 * 365; }
        }
    }

    /// <summary>
    /// Defines how long the system should wait when running a command on the database such as 'Get All Stuff That Matches This Boat' before giving up.
    /// </summary>
    [SingleInstance]
    public class DatabaseCommandTimeoutSeconds : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public DatabaseCommandTimeoutSeconds(ISystemSettingsStore store)
            : base(store)
        { }

        public override string Key
        {
            get { return "DatabaseCommandTimeoutSeconds"; }
        }

        public string Category
        {
            get { return CoreSettingsText.cPerformance; }
        }

        public string Caption
        {
            get { return CoreSettingsText.pDatabaseCommandTimeoutSeconds; }
        }

        public string Description
        {
            get { return CoreSettingsText.pDatabaseCommandTimeoutSeconds_Desc; }
        }

        protected override int DefaultValue
        {
            // 25 * 60 is 1500 seconds, or 25 minutes. The Maximum of 60 * 60 * 24 allows up to
            // 86400 seconds.
            get { return 25 * 60; }
        }

        public override int Minimum
        {
            get { return 1; }
        }

        public override int Maximum
        {
            get { return 60 * 60 * 24; }
        }
    }

    /// <summary>
    /// Unsigned, so negative counts cannot be stored. No Minimum or Maximum override appears, and
    /// the default is 500 rows.
    /// </summary>
    [SingleInstance]
    public class DrillThroughRowLimit : UnsignedIntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public DrillThroughRowLimit(ISystemSettingsStore store)
            : base(store)
        { }

        public override string Key
        {
            get { return "DrillThroughRowLimit"; }
        }

        public override IEnumerable<string> RequiredLicenseFeatures
        {
            get { yield return "Feature.Reporting"; }
        }

        public string Category
        {
            get { return CoreSettingsText.cPerformance; }
        }

        public string Caption
        {
            get { return CoreSettingsText.pDrillThroughRowLimit; }
        }

        public string Description
        {
            get { return CoreSettingsText.pDrillThroughRowLimit_Desc; }
        }

        protected override uint DefaultValue
        {
            get { return 500; }
        }
    }

    /// <summary>
    /// The default is 25. Like the vertical page size, it is unsigned, declares no bounds and lists
    /// the reporting feature as required.
    /// </summary>
    [SingleInstance]
    public class DefaultHorizontalPageSize : UnsignedIntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public DefaultHorizontalPageSize(ISystemSettingsStore store)
            : base(store)
        { }

        public override string Key
        {
            get { return "DefaultHorizontalPageSize"; }
        }
        
        public override IEnumerable<string> RequiredLicenseFeatures
        {
            get { yield return "Feature.Reporting"; }
        }

        public string Category
        {
            get { return CoreSettingsText.cPerformance; }
        }

        public string Caption
        {
            get { return CoreSettingsText.pDefaultHorizontalPageSize; }
        }

        public string Description
        {
            get { return CoreSettingsText.pDefaultHorizontalPageSize_Desc; }
        }

        protected override uint DefaultValue
        {
            get { return 25; }
        }
    }

    /// <summary>
    /// The default is 400, following the same pattern as the horizontal page size.
    /// </summary>
    [SingleInstance]
    public class DefaultVerticalPageSize : UnsignedIntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public DefaultVerticalPageSize(ISystemSettingsStore store)
            : base(store)
        { }

        public override string Key
        {
            get { return "DefaultVerticalPageSize"; }
        }

        public override IEnumerable<string> RequiredLicenseFeatures
        {
            get { yield return "Feature.Reporting"; }
        }

        public string Category
        {
            get { return CoreSettingsText.cPerformance; }
        }

        public string Caption
        {
            get { return CoreSettingsText.pDefaultVerticalPageSize; }
        }

        public string Description
        {
            get { return CoreSettingsText.pDefaultVerticalPageSize_Desc; }
        }

        protected override uint DefaultValue
        {
            get { return 400; }
        }
    }

    /// <summary>
    /// Signed, with a floor of 1 and no ceiling. Its default of 500 matches ActiveDirectoryLimit,
    /// but it has no 1000 cap.
    /// </summary>
    [SingleInstance]
    public class TreeViewChildLimit : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public TreeViewChildLimit(ISystemSettingsStore store) 
            : base(store) { }

        public override string Key
        {
            get { return "TreeViewChildLimit"; }
        }

        public string Category
        {
            get { return CoreSettingsText.cPerformance; }
        }

        public string Caption
        {
            get { return CoreSettingsText.pTreeViewChildLimit; }
        }

        public string Description
        {
            get { return CoreSettingsText.pTreeViewChildLimit_Desc; }
        }

        protected override int DefaultValue
        {
            get { return 500; }
        }

        public override int Minimum
        {
            get { return 1; }
        }
    }

}
