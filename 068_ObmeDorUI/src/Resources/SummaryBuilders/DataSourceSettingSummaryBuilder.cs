/*
 * Builds table rows that summarize a data source's settings, one keyed property row per setting
 * that has both metadata and a stored value. The public methods choose which metadata to show
 * (advanced, basic, one category, or the keys of a set of overrides). Each metadata is then paired
 * with its setting, and BuildSettingSummary picks a node builder by setting kind. Sensitive
 * strings and passwords are wrapped as encrypted values using the key provider. File settings can
 * expand into blob entries taken from the stored file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core;
using GarmeFen.Core.Resources.Blobs;
using Pelvazo.Collections;
using Pelvazo.Cryptography;
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.Core.Source;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Resources.SummaryBuilders
{
    public class DataSourceSettingSummaryBuilder : IDataSourceSettingSummaryBuilder
    {
        private readonly IKeyProvider keyProvider;
        private readonly IBlobSummaryBuilder blobSummaryBuilder;
        private readonly IResourceNodeFactory resourceNodeFactory;
        public DataSourceSettingSummaryBuilder(IKeyProvider keyProvider, IBlobSummaryBuilder blobSummaryBuilder, IResourceNodeFactory resourceNodeFactory)
        {
            this.keyProvider = keyProvider;
            this.blobSummaryBuilder = blobSummaryBuilder;
            this.resourceNodeFactory = resourceNodeFactory;
        }
        public IEnumerable<ITableRowNode> AdvancedSettingSummary(DataSourceSummaryContext context)
        {
            // Sorting by row, then column, lists the settings in their grid layout order.
            return SettingSummary(context, context.SettingMetadataDefinitions.AdvancedSettingsMetadata
            .OrderBy(s => s.Row)
            .ThenBy(s => s.Column));
        }
        public IEnumerable<ITableRowNode> BasicSettingSummary(DataSourceSummaryContext context)
        {
            // Groups keep their own order; sorting happens only within each group, not across
            // groups.
            return SettingSummary(context, context.SettingMetadataDefinitions.BasicSettingMetadataGroups
            .SelectMany(group => group.Settings
            .OrderBy(s => s.Row)
            .ThenBy(s => s.Column)));
        }

        public IEnumerable<ITableRowNode> BuildFromCategory(DataSourceSummaryContext context, string category) 
        {
            // The category must match exactly; if no group matches, the result is empty.
            return SettingSummary(context, context.SettingMetadataDefinitions.BasicSettingMetadataGroups
            .Where(group => group.Category == category)
            .SelectMany(group => group.Settings
            .OrderBy(s => s.Row)
            .ThenBy(s => s.Column)));
        }

        public IEnumerable<ITableRowNode> FromSettingsOverrides(DataSourceSummaryContext context, IDataSourceSettingOverrides overrides)
        {
            // This is an inner join, so override keys with no metadata produce no row, and rows
            // follow the order of overrides.Settings. Unlike SettingSummary, no SettingEnabled
            // filter is applied here.
            return overrides.Settings.Join(context.Metadata.SettingMetadataDefinitions.AllSettingsMetadata, s => s.Key, m => m.Key, (setting, metadata) => BuildSettingSummary(setting, metadata, context.TextCollection, context.StoredFile));
        }

        private IEnumerable<ITableRowNode> SettingSummary(DataSourceSummaryContext context, IEnumerable<IDataSourceSettingMetadata> settingsMetadata)
        {
            // Disabled metadata is skipped, and SelectMany over the Maybe result drops any
            // metadata whose key has no stored setting.
            return settingsMetadata
            .Where(context.SettingEnabled)
            .SelectMany(metadata => context.SettingCollection.GetSetting(metadata.Key).Maybe(setting => (setting, metadata)))
            .Select(s => BuildSettingSummary(s.setting, s.metadata, context.TextCollection, context.StoredFile));
        }
        private ITableRowNode BuildSettingSummary(IDataSourceSetting setting, IDataSourceSettingMetadata metadata, TextCollection textCollection, SummaryFileStreamProvider storedFile)
        {
            // Match takes one handler per setting kind, in a fixed position. The string and file
            // handlers cast the metadata, so a metadata kind that differs from the setting kind
            // throws InvalidCastException.
            ISummaryNode value = setting.Match(s => StringSetting(s, (IStringDataSourceSettingMetadata)metadata), PasswordSetting, CharacterSetting, BooleanSetting, f => FileSummary(f, (IFileDataSourceSettingMetadata)metadata, storedFile), LongSetting, DateTimeSetting, EnumSetting, StringListSetting, OptionedCharacterSetting, OptionedLongSetting, OptionedStringSetting, OptionedStringListSetting);
            // The row is keyed by the setting key, and its label is looked up in the text
            // collection by the metadata label key.
            return new KeyedPropertyRowNode(setting.Key, textCollection.Get(metadata.LabelKey), value);
        }
        private ISummaryNode StringSetting(IDataSourceStringSetting setting, IStringDataSourceSettingMetadata metadata)
        {
            // A sensitive plain string is shown the same way as a password setting.
            if (!metadata.IsSensitive)
                return new StringNode(setting.Value);
            return Password(setting.Value);
        }
        private ISummaryNode PasswordSetting(IDataSourcePasswordSetting setting) => Password(setting.Value);
        private static ISummaryNode CharacterSetting(IDataSourceCharacterSetting setting) => new StringNode(setting.Value.ToString());
        private static ISummaryNode BooleanSetting(IDataSourceBooleanSetting setting) => new BooleanNode(setting.Value);
        private ISummaryNode FileSummary(IDataSourceFileSetting fileSetting, IFileDataSourceSettingMetadata metadata, SummaryFileStreamProvider storedFile)
        {
            // Collects the blobs for every supported extension into a set, so a blob matched by
            // several extensions appears once; a null extension list gives an empty set.
            var supportedBlobs = ((metadata.SupportedExtensions?.SelectMany(storedFile.GetBlobsForExtension)) ?? Array.Empty<Blob>()).ToHashSet();
            var otherBlobs = storedFile.AllBlobs.ToHashSet();
            // After this step, otherBlobs holds the stored blobs that match no supported
            // extension.
            otherBlobs.ExceptWith(supportedBlobs);
            // A single content blob takes precedence and is listed alone.
            if (storedFile?.Content is Blob blob)
                return new ListNode(new[] { File(blob) }, false);
            // Supported blobs come first, then the rest, each part sorted by default-culture name.
            // For example, with csv supported, c.csv, b.txt and a.csv are listed as a.csv, c.csv,
            // b.txt. A lone blob without Content falls through to the raw value.
            if (storedFile?.AllBlobs?.Count > 1)
                return new ListNode(supportedBlobs.OrderBy(b => b.Name.DefaultCultureValue).Concat(otherBlobs.OrderBy(b => b.Name.DefaultCultureValue)).Select(File), false);
            return new ValueNode(fileSetting.Value);

        }
        private static ISummaryNode LongSetting(IDataSourceLongSetting setting) => new ValueNode(setting.Value.ToString());
        private static ISummaryNode DateTimeSetting(IDataSourceDateTimeSetting setting) => new DateTimeNode(setting.Value, Pelvazo.Web.Core.DateTimeFormat.LongDateLongTime);
        private static ISummaryNode EnumSetting(IDataSourceEnumSetting setting) => new ValueNode(setting.Value) { Caption = setting.Caption };
        /// <summary>
        /// Compared as a group: any change shows the whole list of each version.
        /// </summary>
        private static ISummaryNode StringListSetting(IDataSourceStringListSetting setting) => new ListNode(setting.Value.Select(s => new ValueNode(s) { Key = s }), true, CompareChildren.AsGroup);
        private static ISummaryNode OptionedCharacterSetting(IDataSourceOptionedCharacterSetting setting) => new ValueNode(setting.Value.ToString()) { Caption = setting.Caption };
        private static ISummaryNode OptionedLongSetting(IDataSourceOptionedLongSetting setting) => new ValueNode(setting.Value.ToString()) { Caption = setting.Caption };
        private static ISummaryNode OptionedStringSetting(IDataSourceOptionedStringSetting setting) => new ValueNode(setting.Value) { Caption = setting.Caption };
        /// <summary>
        /// Each option is keyed by its value and carries its caption, and items are not compared as
        /// a group.
        /// </summary>
        private static ISummaryNode OptionedStringListSetting(IDataSourceOptionedStringListSetting setting) => new ListNode(setting.Value.Select(s => new ValueNode(s.Value) { Key = s.Value, Caption = s.Caption }), false);
        /// <summary>
        /// The plain value is encrypted with the injected key provider before it reaches the node.
        /// </summary>
        private ISummaryNode Password(string value) => new PasswordNode(new EncryptedString(this.keyProvider, value));
        /// <summary>
        /// The blob is summarized first, then wrapped with that summary into a resource node.
        /// </summary>
        private ISummaryNode File(Blob blob) => resourceNodeFactory.Create(blob, blobSummaryBuilder.Build(blob));
    }
}
