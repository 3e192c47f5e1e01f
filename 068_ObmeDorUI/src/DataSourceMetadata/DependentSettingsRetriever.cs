/*
 * Walks the chain of settings that a setting's dynamic options name as dependency keys.
 * GetAllDependentSettingsPostOrder starts from the setting with the given key and takes the
 * settings its options list. It expands each of those with the same lookup through TreePreorder,
 * reverses the sequence and drops repeated keys. GetDependentSettings uses the nested visitor,
 * which yields keys only for option-bearing settings whose options are dynamic. Every other kind
 * yields none, so the walk stops there.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Metadata.Model;

namespace ObmeDor.UI.DataSourceMetadata
{
    /// <summary>
    /// Stateless, so a single shared instance serves all callers.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IDependentSettingsRetriever) })]
    class DependentSettingsRetriever : IDependentSettingsRetriever
    {
        public IEnumerable<IDataSourceSettingMetadata> GetAllDependentSettingsPostOrder(string settingKey, IDataSourceSettingsMetadataDefinitions settingsMetadataDefinitions)
        {
            // First throws InvalidOperationException when no setting has settingKey. The starting
            // setting is not a root of the walk; only the settings reached from it are. Take a
            // chain where A's options depend on B and B's depend on C. Starting from A, the
            // preorder is B, C and the result is C, B, so settings reached later come ahead of the
            // settings that named them. DistinctBy then removes repeats of a setting reached by
            // more than one path.
            return GetDependentSettings(settingsMetadataDefinitions.AllSettingsMetadata.First(s => s.Key == settingKey), settingsMetadataDefinitions)
                .TreePreorder(s => GetDependentSettings(s, settingsMetadataDefinitions))
                .Reverse()
                .DistinctBy(s => s.Key);
        }

        static IEnumerable<IDataSourceSettingMetadata> GetDependentSettings(IDataSourceSettingMetadata settingMetadata, IDataSourceSettingsMetadataDefinitions settingsMetadataDefinitions)
        {
            // The HashSet counts duplicate keys once and gives constant-time lookup in the filter
            // below.
            var dynamicOptionSettingDependenciesKeys = settingMetadata.Accept(new DataSourceSettingMetadataRemoteCallDependentKeyRetriever()).ToHashSet();
            // Results follow the order of AllSettingsMetadata, not the order of the keys. A key
            // with no matching setting is dropped.
            return settingsMetadataDefinitions.AllSettingsMetadata.Where(s => dynamicOptionSettingDependenciesKeys.Contains(s.Key));
        }

        class DataSourceSettingMetadataRemoteCallDependentKeyRetriever : IDataSourceSettingMetadataVisitor<IEnumerable<string>>
        {
            public IEnumerable<string> Visit(IFileDataSourceSettingMetadata fileDataSourceSettingMetadata) => Enumerable.Empty<string>();
            public IEnumerable<string> Visit(IStringDataSourceSettingMetadata stringDataSourceSettingMetadata) => Enumerable.Empty<string>();
            public IEnumerable<string> Visit(IPasswordDataSourceSettingMetadata passwordDataSourceSettingMetadata) => Enumerable.Empty<string>();
            public IEnumerable<string> Visit(ICharacterDataSourceSettingMetadata charDataSourceSettingMetadata) => Enumerable.Empty<string>();
            public IEnumerable<string> Visit(IBoolDataSourceSettingMetadata boolDataSourceSettingMetadata) => Enumerable.Empty<string>();
            public IEnumerable<string> Visit(ILongDataSourceSettingMetadata longDataSourceSettingMetadata) => Enumerable.Empty<string>();
            public IEnumerable<string> Visit(IDateTimeDataSourceSettingMetadata dateTimeDataSourceSettingMetadata) => Enumerable.Empty<string>();
            public IEnumerable<string> Visit(IStringListDataSourceSettingMetadata stringListDataSourceSettingMetadata) => Enumerable.Empty<string>();
            
            /// <summary>
            /// Only the five option-bearing setting kinds can contribute keys. The plain kinds
            /// above always return an empty sequence.
            /// </summary>
            public IEnumerable<string> Visit(IEnumDataSourceSettingMetadata enumDataSourceSettingMetadata) => RemoteCallDependencyKeys(enumDataSourceSettingMetadata.Options);
            public IEnumerable<string> Visit(IOptionedCharacterDataSourceSettingMetadata optionedCharDataSourceSettingMetadata) => RemoteCallDependencyKeys(optionedCharDataSourceSettingMetadata.Options);
            public IEnumerable<string> Visit(IOptionedLongDataSourceSettingMetadata optionedLongDataSourceSettingMetadata) => RemoteCallDependencyKeys(optionedLongDataSourceSettingMetadata.Options);
            public IEnumerable<string> Visit(IOptionedStringDataSourceSettingMetadata optionedStringDataSourceSettingMetadata) => RemoteCallDependencyKeys(optionedStringDataSourceSettingMetadata.Options);
            public IEnumerable<string> Visit(IOptionedStringListDataSourceSettingMetadata optionedStringListDataSourceSettingMetadata) => RemoteCallDependencyKeys(optionedStringListDataSourceSettingMetadata.Options);

            /// <summary>
            /// Of the three option kinds, only dynamic options carry DependencyKeys. Static and
            /// company options contribute none.
            /// </summary>
            static IEnumerable<string> RemoteCallDependencyKeys<TSetting>(ISettingOptions<TSetting> settingOptions) => 
                settingOptions.Match(
                    staticOptions: _ => Enumerable.Empty<string>(),
                    dynamicOptions: options => options.DependencyKeys,
                    companyOptions: _ => Enumerable.Empty<string>());
        }
    }
}
