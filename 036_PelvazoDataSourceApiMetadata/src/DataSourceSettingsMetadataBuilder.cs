using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Metadata.DisabledOn;
using Pelvazo.DataSource.Api.Metadata.Model;
using Pelvazo.DataSource.Api.Metadata.Model.DataTypes;
using Pelvazo.DataSource.Api.Metadata.Serialization;
using Pelvazo.Text;
using Pelvazo.Utilities;

namespace Pelvazo.DataSource.Api.Metadata
{
    public class DataSourceSettingsMetadataBuilder
    {
        /// <summary>
        /// Turns each DisableOn entry of a setting into a condition object in CreateBaseSettings;
        /// it is given every setting in scope so that references can be resolved.
        /// </summary>
        private IDisabledOnConditionParser _disabledOnConditionParser;
        /// <summary>
        /// Converts loosely typed metadata values (defaults and option values) into long, char,
        /// bool or string. Each call passes the metadata property name so that a conversion error
        /// can name its source.
        /// </summary>
        private readonly SettingValueConverter _settingValueConverter;
        /// <summary>
        /// Produces the extra selected-company and primary-company settings when the capabilities
        /// declare company options.
        /// </summary>
        private ICompanySettingsGenerator _companySettingsGenerator;

        /// <summary>
        /// The dependencies are stored as given, with no null checks; a null one fails only when
        /// the build path that uses it is reached.
        /// </summary>
        public DataSourceSettingsMetadataBuilder(IDisabledOnConditionParser disabledOnConditionParser, SettingValueConverter settingValueConverter, ICompanySettingsGenerator companySettingsGenerator)
        {
            _disabledOnConditionParser = disabledOnConditionParser;
            _settingValueConverter = settingValueConverter;
            _companySettingsGenerator = companySettingsGenerator;
        }

        /// <summary>
        /// Validation runs in a fixed order. Structural checks on the raw model come first, then
        /// the definitions are built, which can throw on bad values or unresolved references.
        /// Checks that need the built rows and columns come next, because unpositioned settings
        /// only get their rows while being built. The capability flag check runs last, so any error
        /// in the settings is reported before it.
        /// </summary>
        public IDataSourceSettingsMetadataDefinitions BuildSettingsMetadata(MDataSourceMetadataModel metadata)
        {
            MDataSourceSettings settings = metadata.Settings;
            bool hasCustomGeneratedView = metadata.HasCustomGeneratedView;
            
            Version? version = settings.Version;
            MDataSourceSettingGroup[] settingGroups = settings.SettingGroups;
            // Advanced settings are optional and become an empty array, while SettingGroups is
            // used as it is.
            MDataSourceSetting[] advancedSettings = settings.AdvancedSettings ?? Array.Empty<MDataSourceSetting>();

            // Grid positions and OAuth/connection flags are checked one group at a time. For
            // example, one group may be fully positioned while another has no positions at all.
            settingGroups.Select(g => g.Settings)
                .ForEach(s =>
                {
                    ThrowIfGridPositionsIncomplete(s);
                    ThrowIfSettingDependenciesInvalid(s);
                });

            ThrowIfGridPositionsIncomplete(advancedSettings);
            ThrowIfDuplicateGroupIds(settingGroups);
            ThrowIfSettingGroupCategoriesIncomplete(settingGroups);

            // Company options come from the optional capabilities block; when that block is
            // missing, no company settings are generated.
            IDataSourceSettingsMetadataDefinitions settingsMetadataDefinitions = CreateSettingsDefinitions(hasCustomGeneratedView, settingGroups, advancedSettings, version, metadata.Capabilities?.CompanyOptions);
            ThrowIfHasDuplicateKeys(settingsMetadataDefinitions);
            ThrowIfHasDuplicatePositions(settingsMetadataDefinitions);

            ThrowIfCapabilitySettingsInvalid(metadata.Capabilities);
            
            return settingsMetadataDefinitions;
        }

        /// <summary>
        /// Passes when capabilities is null or when only one of the two flags is set. A source
        /// can't be both filterable and limited to incremental filters.
        /// </summary>
        private static void ThrowIfCapabilitySettingsInvalid(MDataSourceCapabilities? capabilities)
        {
            if (capabilities is { IsFilterable: true, IncrementalFiltersOnly: true })
            {
                throw new CapabilitySettingThatIsFilterableAndIncrementalFiltersOnlyException();
            }
        }

        /// <summary>
        /// Each setting may carry at most one of these links: AffectsOAuth, Options.UsesOAuth,
        /// Options.UsesConnection, plus AffectsConnection paired with UsesConnection. A setting
        /// whose Options is null matches none of the Options.* patterns, so only the flags on the
        /// setting itself matter for it.
        /// </summary>
        private static void ThrowIfSettingDependenciesInvalid(MDataSourceSetting[] settingsGroup)
        {
            settingsGroup.ForEach(s =>
            {
                if (s is { AffectsOAuth: true, Options.UsesOAuth: true })
                {
                    throw new SettingThatAffectsOAuthAndUsesOAuthException();
                }

                if (s is { AffectsOAuth: true, Options.UsesConnection: true })
                {
                    throw new SettingThatAffectsOAuthAndUsesConnectionException();
                }

                if (s is { Options.UsesOAuth: true, Options.UsesConnection: true })
                {
                    throw new SettingThatUsesOAuthAndUsesConnectionException();
                }

                if (s is { AffectsConnection: true, Options.UsesConnection: true })
                {
                    throw new SettingThatAffectsConnectionAndUsesConnectionException();
                }
            });
        }


        /// <summary>
        /// True when every setting has both Row and Column, and also true for an empty sequence.
        /// </summary>
        private static bool AllPositionsAreSpecified(IEnumerable<MDataSourceSetting> settings)
        {
            return settings.All(s => s.Row.HasValue && s.Column.HasValue);
        }

        private static bool SomePositionsAreSpecified(IEnumerable<MDataSourceSetting> settings)
        {
            return settings.Any(s => s.Row.HasValue || s.Column.HasValue);
        }

        /// <summary>
        /// Grid positions are all or nothing within one list. For example, a setting with Row = 2
        /// and no Column, or one positioned setting next to an unpositioned one, throws, while a
        /// list where no setting has either value passes and gets default positions later.
        /// </summary>
        private static void ThrowIfGridPositionsIncomplete(MDataSourceSetting[] settings)
        {
            if (SomePositionsAreSpecified(settings) && !AllPositionsAreSpecified(settings))
            {
                throw new IncompleteMetadataGridPositionDefinitionException();
            }
        }

        /// <summary>
        /// Cells are compared only inside one basic group or inside the advanced list, so two
        /// groups may both use row 0, column 0.
        /// </summary>
        private static void ThrowIfHasDuplicatePositions(IDataSourceSettingsMetadataDefinitions settingsMetadataDefinitions)
        {
            settingsMetadataDefinitions.BasicSettingMetadataGroups
                .Select(g => g.Settings)
                .Append(settingsMetadataDefinitions.AdvancedSettingsMetadata)
                .ForEach(ThrowIfHasDuplicatePositions);
        }

        /// <summary>
        /// Groups first by row, then by column within each row; any bucket with more than one item
        /// is a shared cell. For example, the keys A(0,0), B(0,1) and C(0,0) give the bucket [A,
        /// C], and the exception reports those keys. Only the first such cell is reported.
        /// </summary>
        private static void ThrowIfHasDuplicatePositions(IEnumerable<IDataSourceSettingMetadata> settings)
        {
            var duplicatedPositions = settings
                .GroupBy(s => s.Row)
                .SelectMany(rowGroup => rowGroup
                    .GroupBy(s => s.Column))
                .FirstOrDefault(g => g.Count() > 1);

            if (duplicatedPositions != null)
            {
                throw new DuplicateMetadataGridPositionException(duplicatedPositions.Select(s => s.Key).ToList());
            }
        }

        /// <summary>
        /// Keys must be unique across everything the definitions expose through
        /// AllSettingsMetadata. When several keys repeat, only the first duplicate found is put in
        /// the exception.
        /// </summary>
        private static void ThrowIfHasDuplicateKeys(IDataSourceSettingsMetadataDefinitions settingsMetadataDefinitions)
        {
            IReadOnlyList<string> duplicatedKeys = settingsMetadataDefinitions.AllSettingsMetadata
                .GroupBy(s => s.Key)
                .Where(g => g.Count() > 1)
                .Select(d => d.Key)
                .ToList();

            if (duplicatedKeys.Any())
            {
                throw new DuplicateMetadataSettingKeysException(duplicatedKeys.First());
            }
        }

        /// <summary>
        /// Groups whose Id is null or empty are skipped, so any number of groups may leave the Id
        /// out. For example, ids ["a", null, "a"] throw with "a", while [null, null] pass.
        /// </summary>
        private static void ThrowIfDuplicateGroupIds(IEnumerable<MDataSourceSettingGroup> settingGroups)
        {
            string? duplicateGroupId = settingGroups
                .Where(g => !g.Id.IsNullOrEmpty())
                .GroupBy(s => s.Id)
                .Where(g => g.Count() > 1)
                .Select(g => g.Key)
                .ToList()
                .FirstOrDefault();

            if (duplicateGroupId != null)
            {
                throw new DuplicateMetadataSettingGroupIdsException(duplicateGroupId);
            }
        }

        /// <summary>
        /// Categories are either set on every group or on none. For example, the distinct
        /// categories {null, "General"} throw, while {"General", "Advanced"} or {null} pass.
        /// </summary>
        private static void ThrowIfSettingGroupCategoriesIncomplete(IEnumerable<MDataSourceSettingGroup> settingGroups)
        {
            var distinctCategories = settingGroups
                .Select(g => g.Category)
                .Distinct()
                .ToList();

            if (!distinctCategories.IsSingular() && distinctCategories.Contains(null))
            {
                throw new IncompleteSettingGroupCategoriesException();
            }
        }


        /// <summary>
        /// The company settings list always holds SelectedCompanies when company options exist. The
        /// primary-company slot is null unless HasPrimaryCompany is set, and the array goes through
        /// NotNull before it becomes the list.
        /// </summary>
        private IDataSourceSettingsMetadataDefinitions CreateSettingsDefinitions(bool hasCustomGeneratedView, MDataSourceSettingGroup[] settingGroups, MDataSourceSetting[] advancedSettings, Version? version, MCompanyOptions? capabilitiesCompanyOptions)
        {
            List<IDataSourceSettingMetadata> companySettings = capabilitiesCompanyOptions == null
                ? new List<IDataSourceSettingMetadata>()
                : new IDataSourceSettingMetadata?[]
                    {
                        _companySettingsGenerator.SelectedCompaniesSettingMetadata(capabilitiesCompanyOptions),
                        capabilitiesCompanyOptions.HasPrimaryCompany ? _companySettingsGenerator.PrimaryCompanySettingMetadata(capabilitiesCompanyOptions) : null
                    }.NotNull().ToList();
            
            // With no groups, the result holds only the version; the company and advanced settings
            // built so far are not passed on.
            if (settingGroups.None())
            {
                return new EmptySettingsMetadataDefinitions(version);
            }

            IReadOnlyList<IDataSourceUISettingMetadata> advancedSettingsMetadata = CreateAdvancedSettings(settingGroups, advancedSettings);
            return hasCustomGeneratedView
                ? CreateCustomViewSettingsDefinitions(settingGroups, version, companySettings, advancedSettingsMetadata)
                : CreateAutoGeneratedSettingsDefinitions(settingGroups, version, companySettings, advancedSettingsMetadata);
        }

        private CustomViewSettingsMetadataDefinitions CreateCustomViewSettingsDefinitions(MDataSourceSettingGroup[] settingGroups, Version? version,
            IReadOnlyList<IDataSourceSettingMetadata> companySettings, IReadOnlyList<IDataSourceUISettingMetadata> advancedSettingsMetadata)
        {
            var settings = CreateSettingGroups(settingGroups);
            return new CustomViewSettingsMetadataDefinitions(settings, advancedSettingsMetadata, version, companySettings);
        }

        private AutoGeneratedSettingsMetadataDefinitions CreateAutoGeneratedSettingsDefinitions(MDataSourceSettingGroup[] settingGroups, Version? version, 
            IReadOnlyList<IDataSourceSettingMetadata> companySettings, IReadOnlyList<IDataSourceUISettingMetadata> advancedSettings)
        {
            if (!settingGroups.IsSingular())
            {
                throw new MultipleAutoGeneratedViewSettingGroupsException();
            }

            var settingGroup = settingGroups.Single();

            if (settingGroup.HasCustomGeneratedView)
            {
                throw new AutoGeneratedViewSettingGroupHasCustomViewException();
            }

            var wizardPage = GetDataSourceView(settingGroup);
            if (wizardPage != DataSourceView.SourceConnectionPage)
            {
                throw new AutoGeneratedViewHasSourceConfigurationSettingsException();
            }

            // A missing group id becomes the empty string here, so the id-required check in
            // CreateAutoGeneratedSettingGroup never throws on this path. References are resolved
            // only against the group's own settings, not the advanced ones.
            var dataSourceSettingGroup = CreateAutoGeneratedSettingGroup(settingGroup.Id ?? string.Empty, settingGroup, settingGroups.SelectMany(g => g.Settings).ToArray(), wizardPage);
            return new AutoGeneratedSettingsMetadataDefinitions(dataSourceSettingGroup, advancedSettings, version, companySettings);
        }

        /// <summary>
        /// Every group is built against the settings of all groups, so a dependency, file-path key
        /// or user-name link may point at a setting in another group.
        /// </summary>
        private IReadOnlyList<IDataSourceSettingsMetadataGroup> CreateSettingGroups(IReadOnlyList<MDataSourceSettingGroup> settingGroups)
        {
            var allSettings = settingGroups.SelectMany(g => g.Settings).ToArray();
            return settingGroups.Select(g => CreateSettingGroup(g, allSettings)).ToList();
        }

        private IReadOnlyList<IDataSourceUISettingMetadata> CreateAdvancedSettings(IEnumerable<MDataSourceSettingGroup> settingGroups, MDataSourceSetting[] advancedSettings)
        {
            var allSettings = settingGroups.SelectMany(g => g.Settings).Concat(advancedSettings).ToArray();
            // The index i is the setting's place in the advanced list; it becomes the row for any
            // advanced setting without an explicit Row.
            return advancedSettings.Select((s, i) => (IDataSourceUISettingMetadata) CreateAutoGeneratedViewSetting(s, allSettings, i)).ToList();
        }

        /// <summary>
        /// Settings on the configuration page may not set AffectsConnection; the check runs before
        /// any setting in the group is built.
        /// </summary>
        private IDataSourceSettingsMetadataGroup CreateSettingGroup(MDataSourceSettingGroup settingGroup, MDataSourceSetting[] allSettings)
        {
            DataSourceView wizardPage = GetDataSourceView(settingGroup);
            if (DataSourceView.SourceConfigurationPage == wizardPage && settingGroup.Settings.Any(s => s.AffectsConnection))
            {
                throw new SourceConfigurationSettingAffectsConnectionException();
            }

            return settingGroup.HasCustomGeneratedView
                ? CreateCustomViewSettingGroup(settingGroup, allSettings, wizardPage)
                : CreateAutoGeneratedSettingGroup(settingGroup.Id, settingGroup, allSettings, wizardPage);
        }
        
        private AutoGeneratedSettingsMetadataGroup CreateAutoGeneratedSettingGroup(string? groupId, MDataSourceSettingGroup settingGroup, MDataSourceSetting[] allSettings, DataSourceView wizardPage)
        {
            if (groupId == null) 
                throw new ArgumentNullException(nameof(groupId), "Setting groups with auto-generated views must have an id");
            
            // Each setting's index within its own group is its fallback row, so unpositioned
            // settings stack down in column 0.
            var groupSettings = settingGroup.Settings.Select((s, i) => (IDataSourceUISettingMetadata) CreateAutoGeneratedViewSetting(s, allSettings, i)).ToList();
            return new AutoGeneratedSettingsMetadataGroup(groupId, groupSettings, wizardPage, settingGroup.Category);
        }

        private CustomViewSettingsMetadataGroup CreateCustomViewSettingGroup(MDataSourceSettingGroup settingGroup, MDataSourceSetting[] allSettings, DataSourceView wizardPage)
        {
            var groupSettings = settingGroup.Settings.Select((s, i) => CreateCustomViewSetting(s, allSettings, i)).ToList();
            return new CustomViewSettingsMetadataGroup(groupSettings, wizardPage, settingGroup.Category);
        }

        /// <summary>
        /// Builds the custom-view (non-UI) form of one setting from its Type, and whether Options
        /// is present picks the plain or the optioned variant. StringList is supported only on this
        /// path.
        /// </summary>
        private IDataSourceSettingMetadata CreateCustomViewSetting(MDataSourceSetting mSetting, MDataSourceSetting[] allSettings, int position)
        {
            var commonSettings = CreateBaseSettings(mSetting, position, allSettings);

            switch (mSetting.Type)
            {
                case MSettingType.String:
                    if (mSetting.Options == null)
                    {
                        return CreateStringDataSourceSetting(mSetting, commonSettings);
                    }
                    
                    return CreateOptionedStringDataSourceSetting(mSetting, commonSettings, allSettings);

                case MSettingType.Password:
                    return new PasswordDataSourceSettingMetadata(commonSettings, GetLinkedUserName(mSetting, allSettings), mSetting.CanBeEmpty);
                
                case MSettingType.Character:
                    if (mSetting.Options == null)
                    {
                        return new CharacterDataSourceSettingMetadata(commonSettings, GetDefaultCharValue(mSetting.DefaultValue));
                    }

                    // A char with options needs a default option value, because
                    // GetDefaultCharValue throws on null, while the caption falls back to an empty
                    // string.
                    return new OptionedCharacterDataSourceSettingMetadata(commonSettings, GetCharOptions(mSetting.Options, allSettings), GetDefaultCharValue(mSetting.Options.Default?.Value), GetDefaultStringValue(mSetting.Options.Default?.Caption),
                        mSetting.Options.AllowValueNotFromList, CreatePrimitiveOptionedInitializeStrategy(mSetting.Initialize));
                
                case MSettingType.Bool:
                    return new BoolDataSourceSettingMetadata(commonSettings, GetDefaultBoolValue(mSetting.DefaultValue));
                
                case MSettingType.File:
                    return new FileDataSourceSettingMetadata(commonSettings, 
                        GetFilePathKeys(mSetting.FilePathKeys, allSettings), mSetting.IsSensitive, mSetting.CanBeEmpty, mSetting.SupportedExtensions);
                
                case MSettingType.Int:
                    if (mSetting.Options == null)
                    {
                        // Without options, an Int becomes a long setting whose optional Minimum
                        // and Maximum are kept as bounds, and either bound may be absent.
                        return new LongDataSourceSettingMetadata(commonSettings, GetDefaultLongValue(mSetting.DefaultValue), GetLongRange(mSetting.MinimumValue, mSetting.MaximumValue));
                    }

                    return new OptionedLongDataSourceSettingMetadata(commonSettings, GetLongOptions(mSetting.Options, allSettings), GetDefaultLongValue(mSetting.Options.Default?.Value),
                        GetDefaultStringValue(mSetting.Options.Default?.Caption), mSetting.Options.AllowValueNotFromList, CreatePrimitiveOptionedInitializeStrategy(mSetting.Initialize));

                case MSettingType.DateTime:
                    // Missing date parts default to this year with offset 0, month 1 and day 1,
                    // that is January 1.
                    int yearOffset = GetDefaultYearOffsetValue(mSetting.DefaultYearOffset);
                    int month = GetDefaultDateValue(mSetting.DefaultMonth);
                    int day = GetDefaultDateValue(mSetting.DefaultDay);
                    
                    ThrowIfDefaultDateIsIllogical(yearOffset, month, day);
                    return new DateTimeDataSourceSettingMetadata(commonSettings, yearOffset, month, day);

                case MSettingType.Enum:
                    // Options are required. GetEnumOptions is evaluated before Options.Default is
                    // read, so a missing Options throws MetadataListContainsNullValuesException
                    // instead of a null dereference. A default value is also required.
                    return new EnumDataSourceSettingMetadata(commonSettings, GetEnumOptions(mSetting.Options, allSettings), GetDefaultEnumValue(mSetting.Options.Default?.Value),
                        GetDefaultStringValue(mSetting.Options.Default?.Caption));

                case MSettingType.StringList:
                    if (mSetting.Options == null)
                    {
                        return new StringListDataSourceSettingMetadata(commonSettings);
                    }

                    return CreateOptionedStringListDataSourceSetting(mSetting, commonSettings, allSettings);

                default:
                    throw new ArgumentOutOfRangeException(nameof(mSetting.Type));
            }
        }

        /// <summary>
        /// When ForUserName is set, it must match exactly one setting key among allSettings; a
        /// missing key throws, and more than one match makes SingleOrDefault throw. The name is
        /// returned as given, and it is null when no link is set.
        /// </summary>
        private static string GetLinkedUserName(MDataSourceSetting mSetting, MDataSourceSetting[] mDataSourceSettings)
        {
            if (mSetting.ForUserName != null)
            {
                var linkedSetting = mDataSourceSettings.SingleOrDefault(s => s.Key == mSetting.ForUserName);
                if (linkedSetting == null)
                {
                    throw new MetadataKeyNotFoundException(mSetting.ForUserName, nameof(mSetting.ForUserName));
                }
                
                return mSetting.ForUserName;
            }

            return mSetting.ForUserName;
        }

        /// <summary>
        /// Only the two known pages map across, and any other AppearsOn value throws.
        /// </summary>
        private static DataSourceView GetDataSourceView(MDataSourceSettingGroup settingGroup) =>
            settingGroup.AppearsOn switch
            {
                MDataSourceView.SourceConnectionPage => DataSourceView.SourceConnectionPage,
                MDataSourceView.SourceConfigurationPage => DataSourceView.SourceConfigurationPage,
                _ => throw new ArgumentOutOfRangeException(nameof(settingGroup.AppearsOn))
            };

        private static int GetDefaultYearOffsetValue(int? defaultValue)
        {
            return defaultValue ?? 0;
        }

        private static int GetDefaultDateValue(int? defaultValue)
        {
            return defaultValue ?? 1;
        }

        /// <summary>
        /// A missing default is passed to the converter as it is, so what null turns into is up to
        /// the converter.
        /// </summary>
        private long GetDefaultLongValue(object? defaultValue)
        {
            return _settingValueConverter.ConvertToLong(defaultValue, nameof(Pelvazo.DataSource.Api.Metadata.Serialization.MDataSourceSetting.DefaultValue));
        }

        private static DataSourceLongSettingValueBounds GetLongRange(long? minimumValue, long? maximumValue)
        {
            return new DataSourceLongSettingValueBounds(minimumValue, maximumValue);
        }

        private StringDataSourceSettingMetadata CreateStringDataSourceSetting(MDataSourceSetting mSetting, CommonDataSourceSettingDefinition commonSettings)
        {
            return new StringDataSourceSettingMetadata(commonSettings, GetDefaultStringValue(mSetting.DefaultValue), 
                mSetting.CanBeEmpty, mSetting.IsSensitive, mSetting.MustContain, mSetting.UserNameWithDomain);
        }

        private OptionedStringDataSourceSettingMetadata CreateOptionedStringDataSourceSetting(MDataSourceSetting mSetting, CommonDataSourceSettingDefinition commonSettings, MDataSourceSetting[] allSettings)
        {
            return new OptionedStringDataSourceSettingMetadata(commonSettings, 
                GetStringOptions(mSetting.Options, allSettings), GetDefaultStringValue(mSetting.Options.Default?.Value), GetDefaultStringValue(mSetting.Options.Default?.Caption),
                mSetting.CanBeEmpty, GetAllowValueNotFromList(mSetting.Options), CreatePrimitiveOptionedInitializeStrategy(mSetting.Initialize));
        }

        private OptionedStringListDataSourceSettingMetadata CreateOptionedStringListDataSourceSetting(MDataSourceSetting mSetting, CommonDataSourceSettingDefinition commonSettings, MDataSourceSetting[] allSettings)
        {
            return new OptionedStringListDataSourceSettingMetadata(commonSettings, 
                GetStringOptions(mSetting.Options, allSettings), mSetting.CanBeEmpty, mSetting.Options.AllowValueNotFromList, mSetting.Options.MustContainSomeValuesFromList, mSetting.ItemLabelKey, CreateOptionedListSettingInitializeStrategy(mSetting.Initialize));
        }

        /// <summary>
        /// Char settings always need a default. The value is turned into a string first and then
        /// into a char, so a non-string value such as a number goes through its string form before
        /// the char conversion.
        /// </summary>
        private char GetDefaultCharValue(object? defaultValue)
        {
            var settingKey = nameof(Pelvazo.DataSource.Api.Metadata.Serialization.MDataSourceSetting.DefaultValue);
            if (defaultValue == null)
            {
                throw new MetadataListContainsNullValuesException(settingKey);
            }
            
            var convertedDefaultValue = ConvertDefaultValueToString(defaultValue);
            return _settingValueConverter.ConvertToChar(convertedDefaultValue, settingKey);
        }

        /// <summary>
        /// Enum settings must name a default option value, and a null default throws before any
        /// conversion.
        /// </summary>
        private string GetDefaultEnumValue(object? defaultValue)
        {
            if (defaultValue == null)
            {
                throw new MetadataEnumHasNoDefaultValueException();
            }

            return GetDefaultStringValue(defaultValue);
        }

        /// <summary>
        /// Whatever comes back null from the conversion becomes the empty string, so string
        /// defaults and captions are never null.
        /// </summary>
        private string GetDefaultStringValue(object? defaultValue)
        {
            return defaultValue.Safe(ConvertDefaultValueToString) ?? "";
        }

        private string ConvertDefaultValueToString(object value)
        {
            return _settingValueConverter.ConvertToString(value, nameof(Pelvazo.DataSource.Api.Metadata.Serialization.MDataSourceSetting.DefaultValue));
        }

        private string ConvertOptionValueToString(object value)
        {
            return _settingValueConverter.ConvertToString(value, nameof(MDataSourceSettingOption.Value));
        }

        private ISettingOptionsFactory<string> GetEnumOptions(MDataSourceSettingOptions options, MDataSourceSetting[] allSettings)
        {
            return GetOptions(options, allSettings, ConvertOptionValueToString);
        }

        /// <summary>
        /// Static options convert each listed value with convertOption when the build runs. Dynamic
        /// options keep no values: they record the settings they depend on, whether they need the
        /// connection or OAuth, and the cache keys to use.
        /// </summary>
        private static ISettingOptionsFactory<TOption> GetOptions<TOption>(MDataSourceSettingOptions? options, MDataSourceSetting[] allSettings, Func<object, TOption> convertOption)
        {
            if (options is null)
            {
                throw new MetadataListContainsNullValuesException(nameof(Pelvazo.DataSource.Api.Metadata.Serialization.MDataSourceSetting.Options));
            }

            return options.Type switch
            {
                MDataSourceOptionsType.Static => new StaticOptionsFactory<TOption>(GetOptionValues(options.Values, convertOption)),

                MDataSourceOptionsType.Dynamic => new DynamicOptionsFactory<TOption>(
                    GetDynamicOptionsDependencies(options.Dependencies, allSettings),
                    options.UsesConnection,
                    GetCacheKeys(options.UsesCacheKeys),
                    options.UsesOAuth),

                _ => throw new ArgumentOutOfRangeException(nameof(options.Type))
            };
        }
        
        /// <summary>
        /// A null dependency list becomes empty. Each name must match exactly one setting key. For
        /// example, ["Server", "Db"] where only Server exists throws MetadataKeyNotFoundException
        /// for "Db".
        /// </summary>
        private static IReadOnlyList<string> GetDynamicOptionsDependencies(IReadOnlyList<string>? dependencies, MDataSourceSetting[] allSettings)
        {
            var dependenciesList = dependencies?.ToList();
            dependenciesList ??= new List<string>();
            
            var invalidDependency = dependenciesList.FirstOrDefault(d => allSettings.SingleOrDefault(s => s.Key == d) == null);
            
            if (invalidDependency != null)
            {
                throw new MetadataKeyNotFoundException(invalidDependency, nameof(MDataSourceSettingOptions.Dependencies));
            }
            
            return dependenciesList;
        }

        private static IReadOnlyList<string> GetCacheKeys(IReadOnlyList<string>? cacheKeys)
        {
            // Copies the keys into a new list and turns null into an empty one.
            return cacheKeys?.ToList() ?? new List<string>();
        }

        /// <summary>
        /// A static option set must list its values; a null array throws, though an empty array
        /// gives an empty option list.
        /// </summary>
        private static IReadOnlyList<OptionValue<TOption>> GetOptionValues<TOption>(MDataSourceSettingOption[]? values, Func<object, TOption> convertOption)
        {
            const string key = nameof(MDataSourceSettingOptions.Values);
            if (values is null)
            {
                throw new MetadataListContainsNullValuesException(key);
            }

            return values.Select(v => CreateOptionValue(v, convertOption)).ToList();
        }

        /// <summary>
        /// Each option needs a non-null Value, while LabelKey is passed through unchecked.
        /// </summary>
        private static OptionValue<TOption> CreateOptionValue<TOption>(MDataSourceSettingOption mOptionValue, Func<object, TOption> convertOption)
        {
            if (mOptionValue.Value is null)
            {
                throw new ArgumentNullException(nameof(mOptionValue.Value));
            }

            return new OptionValue<TOption>(convertOption(mOptionValue.Value), mOptionValue.LabelKey);
        }

        /// <summary>
        /// Builds the fields every setting type shares. The row is the explicit Row or else the
        /// setting's index in its list, and the column is the explicit Column or else 0. DisableOn
        /// is mapped with a deferred LINQ Select, so conditions are parsed when the result is
        /// enumerated.
        /// </summary>
        private CommonDataSourceSettingDefinition CreateBaseSettings(MDataSourceSetting mSetting, int position, MDataSourceSetting[] allSettings)
        {
            var key = mSetting.Key;
            int row = GetRow(mSetting.Row, position);
            int column = GetColumn(mSetting.Column);

            var systemParameterOptions = GetSystemParameterOptions(mSetting.SystemParameter, key);
            var dependantOn = mSetting.DisableOn.Select(c => _disabledOnConditionParser.GetDisabledOnSettingConditionFromMetadata(c, allSettings));

            return new CommonDataSourceSettingDefinition(key, row, column, mSetting.LabelKey, mSetting.AffectsTables, mSetting.AffectsConnection, mSetting.Overridable, systemParameterOptions, dependantOn, mSetting.AffectsOAuth, mSetting.IsDeprecated, mSetting.DeprecationMessageKey);
        }

        /// <summary>
        /// With no system parameter this gives null. Otherwise the parameter name falls back to the
        /// setting key; for example, key "Server" with no Name gives a parameter named "Server".
        /// </summary>
        private static SystemParameterSetting? GetSystemParameterOptions(MSystemParameter? mSystemParameter, string key)
        {
            if (mSystemParameter == null)
            {
                return null;
            }

            var name = mSystemParameter.Name ?? key;
            var dataType = GetSystemParameterDataType(mSystemParameter.DataType, mSystemParameter.DataTypeLength);
            
            return new SystemParameterSetting(name, dataType, mSystemParameter.IsList, mSystemParameter.Description, key);
        }

        /// <summary>
        /// Binary and String use the given length, or their Max instance when no length is set; the
        /// other types ignore the length. An unknown type throws.
        /// </summary>
        private static IDataType GetSystemParameterDataType(MSystemParameterDataType dataType, int? dataTypeLength)
        {
            switch (dataType)
            {
                case MSystemParameterDataType.Boolean:
                    return new BooleanDataType();
                case MSystemParameterDataType.Date:
                    return new DateDataType();
                case MSystemParameterDataType.DateTime:
                    return new DateTimeDataType();
                case MSystemParameterDataType.Integer:
                    return new IntegerDataType();
                case MSystemParameterDataType.Numeric:
                    return new DecimalDataType();
                case MSystemParameterDataType.Binary:
                    return dataTypeLength == null ? BinaryDataType.Max : new BinaryDataType(dataTypeLength.Value);
                case MSystemParameterDataType.String:
                    return dataTypeLength == null ? StringDataType.Max : new StringDataType(dataTypeLength.Value);
                default:
                    throw new MetadataPropertyNotFoundException(nameof(MSystemParameter.DataType));
            }
        }

        private static int GetColumn(int? column)
        {
            return column ?? default;
        }

        /// <summary>
        /// For example, the third unpositioned setting in a list (index 2) gets row 2.
        /// </summary>
        private static int GetRow(int? row, int position)
        {
            return row ?? position;
        }

        private IDataSourceUISettingMetadata CreateAutoGeneratedViewSetting(MDataSourceSetting mSetting, MDataSourceSetting[] allSettings, int position)
        {
            var commonSettings = CreateBaseSettings(mSetting, position, allSettings);
            // The Control value is checked against the type before any typed build step, so a
            // stray Control on, say, a Bool setting fails here.
            ThrowIfNotValidControlValue(mSetting);
            
            switch (mSetting.Type)
            {
                case MSettingType.String:
                    if (mSetting.Options == null)
                    {
                        return CreateUIStringDataSourceSetting(mSetting, commonSettings);
                    }

                    return CreateOptionedUIStringDataSourceSetting(mSetting, commonSettings, allSettings);

                case MSettingType.Password:
                    return new PasswordDataSourceUISettingMetadata(commonSettings, mSetting.Tooltip, GetLinkedUserName(mSetting, allSettings), mSetting.CanBeEmpty);

                case MSettingType.Character:
                    if (mSetting.Options == null)
                    {
                        return new CharacterDataSourceUISettingMetadata(commonSettings, GetDefaultCharValue(mSetting.DefaultValue), mSetting.Tooltip);
                    }

                    return new OptionedCharacterDataSourceUISettingMetadata(commonSettings, GetCharOptions(mSetting.Options, allSettings), GetDefaultCharValue(mSetting.Options.Default?.Value),
                        GetDefaultStringValue(mSetting.Options.Default?.Caption), mSetting.Tooltip, GetAllowValueNotFromList(mSetting.Options), CreatePrimitiveOptionedInitializeStrategy(mSetting.Initialize));

                case MSettingType.Bool:
                    return new BoolDataSourceUISettingMetadata(commonSettings, GetDefaultBoolValue(mSetting.DefaultValue), mSetting.Tooltip);

                case MSettingType.File:
                    return new FileDataSourceUISettingMetadata(commonSettings, GetFilePathKeys(mSetting.FilePathKeys, allSettings), mSetting.Tooltip, mSetting.IsSensitive, mSetting.CanBeEmpty, mSetting.SupportedExtensions);

                case MSettingType.Int:
                    if (mSetting.Options == null)
                    {
                        return new LongDataSourceUISettingMetadata(commonSettings, GetDefaultLongValue(mSetting.DefaultValue), mSetting.Tooltip, GetLongRange(mSetting.MinimumValue, mSetting.MaximumValue));
                    }

                    return new OptionedLongDataSourceUISettingMetadata(commonSettings, GetLongOptions(mSetting.Options, allSettings), GetDefaultLongValue(mSetting.Options.Default?.Value),
                        GetDefaultStringValue(mSetting.Options.Default?.Caption), mSetting.Options.AllowValueNotFromList, mSetting.Tooltip, CreatePrimitiveOptionedInitializeStrategy(mSetting.Initialize));

                case MSettingType.DateTime:
                    int yearOffset = GetDefaultYearOffsetValue(mSetting.DefaultYearOffset);
                    int month = GetDefaultDateValue(mSetting.DefaultMonth);
                    int day = GetDefaultDateValue(mSetting.DefaultDay);
                    
                    ThrowIfDefaultDateIsIllogical(yearOffset, month, day);
                    return new DateTimeDataSourceUISettingMetadata(commonSettings, mSetting.Tooltip, yearOffset, month, day);

                case MSettingType.Enum:
                    // As on the custom path, missing Options throws inside GetEnumOptions before
                    // Options.Default is read. A missing Control shows the enum as a ComboBox.
                    return new EnumDataSourceUISettingMetadata(commonSettings, GetEnumOptions(mSetting.Options, allSettings), GetDefaultEnumValue(mSetting.Options.Default?.Value),
                        GetDefaultStringValue(mSetting.Options.Default?.Caption), mSetting.Tooltip, GetEnumControlType(mSetting.Control));

                default:
                    throw new ArgumentOutOfRangeException(nameof(mSetting.Type));
            }
        }

        /// <summary>
        /// Control is optional. When set, it is allowed only on String (SingleLine or MultiLine)
        /// and Enum (RadioButton or ComboBox) settings; on any other type it throws
        /// UnrelatedPropertySpecifiedException.
        /// </summary>
        private static void ThrowIfNotValidControlValue(MDataSourceSetting mSetting)
        {
            if (!mSetting.Control.HasValue)
            {
                return;
            }
            
            switch (mSetting.Type)
            {
                case MSettingType.String:
                    ThrowIfNotValidStringControlValue(mSetting.Control.Value);
                    break;
                
                case MSettingType.Enum:
                    ThrowIfNotValidEnumControlValue(mSetting.Control.Value);
                    break;
                
                default:
                    throw new UnrelatedPropertySpecifiedException(nameof(MDataSourceSetting.Control));
            }
        }
        
        private static void ThrowIfNotValidStringControlValue(MControlType type)
        {
            switch (type)
            {
                case MControlType.MultiLine:
                case MControlType.SingleLine:
                    return;
                
                default:
                    throw new InvalidControlValueException(nameof(MSettingType.String), nameof(type));
            }
        }
        
        private static void ThrowIfNotValidEnumControlValue(MControlType type)
        {
            switch (type)
            {
                case MControlType.RadioButton:
                case MControlType.ComboBox:
                    return;
                
                default:
                    throw new InvalidControlValueException(nameof(MSettingType.Enum), nameof(type));
            }
        }

        /// <summary>
        /// Validates by building a DateTime, which throws ArgumentOutOfRangeException for an
        /// impossible month or day. The year is the current year plus the offset, so February 29
        /// passes only when that year is a leap year.
        /// </summary>
        private static void ThrowIfDefaultDateIsIllogical(int yearOffset, int month, int day)
        {
            var _ = new DateTime(DateTime.Now.Year + yearOffset, month, day);
        }

        private ISettingOptionsFactory<string> GetStringOptions(MDataSourceSettingOptions? options, MDataSourceSetting[] allSettings)
        {
            return GetOptions(options, allSettings, ConvertOptionValueToString);
        }

        private ISettingOptionsFactory<long> GetLongOptions(MDataSourceSettingOptions? options, MDataSourceSetting[] allSettings)
        {
            return GetOptions(options, allSettings, ConvertOptionValueToLong);
        }

        private long ConvertOptionValueToLong(object value)
        {
            return _settingValueConverter.ConvertToLong(value, nameof(MDataSourceSettingOption.Value));
        }

        private ISettingOptionsFactory<char> GetCharOptions(MDataSourceSettingOptions? options, MDataSourceSetting[] allSettings)
        {
            return GetOptions(options, allSettings, ConvertOptionValueToChar);
        }

        /// <summary>
        /// Option values go to a string first and then to a char, the same two steps
        /// GetDefaultCharValue uses.
        /// </summary>
        private char ConvertOptionValueToChar(object value)
        {
            return _settingValueConverter.ConvertToChar(ConvertOptionValueToString(value), nameof(MDataSourceSettingOption.Value));
        }

        /// <summary>
        /// A missing bool default means false, and any other value goes through the converter.
        /// </summary>
        private bool GetDefaultBoolValue(object? defaultValue)
        {
            if (defaultValue == null)
            {
                return false;
            }

            return _settingValueConverter.ConvertToBool(defaultValue, nameof(Pelvazo.DataSource.Api.Metadata.Serialization.MDataSourceSetting.DefaultValue));
        }

        /// <summary>
        /// A null Control gives a single-line text box.
        /// </summary>
        private StringDataSourceUISettingMetadata CreateUIStringDataSourceSetting(MDataSourceSetting mSetting, CommonDataSourceSettingDefinition commonSettings)
        {
            return new StringDataSourceUISettingMetadata(commonSettings, GetDefaultStringValue(mSetting.DefaultValue), mSetting.Tooltip, mSetting.Placeholder,
                GetStringControlType(mSetting.Control), mSetting.CanBeEmpty, mSetting.IsSensitive, mSetting.MustContain, mSetting.UserNameWithDomain);
        }

        private OptionedStringDataSourceUISettingMetadata CreateOptionedUIStringDataSourceSetting(MDataSourceSetting mSetting, CommonDataSourceSettingDefinition commonSettings, MDataSourceSetting[] allSettings)
        {
            return new OptionedStringDataSourceUISettingMetadata(commonSettings, 
                GetStringOptions(mSetting.Options, allSettings), GetDefaultStringValue(mSetting.Options.Default?.Value), GetDefaultStringValue(mSetting.Options.Default?.Caption), 
                mSetting.Tooltip, mSetting.Placeholder, mSetting.CanBeEmpty, GetAllowValueNotFromList(mSetting.Options), CreatePrimitiveOptionedInitializeStrategy(mSetting.Initialize));
        }

        /// <summary>
        /// With no Control the setting uses a ComboBox. Other values were already rejected by
        /// ThrowIfNotValidEnumControlValue, so the throwing arm is reached only if that check is
        /// skipped.
        /// </summary>
        private static EnumSettingControl GetEnumControlType(MControlType? controlType)
        {
            if (!controlType.HasValue)
            {
                return EnumSettingControl.ComboBox;
            }
            
            return controlType.Value switch
            {
                MControlType.ComboBox => EnumSettingControl.ComboBox,
                MControlType.RadioButton => EnumSettingControl.RadioButton,
                _ => throw new ArgumentOutOfRangeException(nameof(MDataSourceSetting.Control))
            };
        }

        private static StringSettingControl GetStringControlType(MControlType? controlType)
        {
            if (!controlType.HasValue)
            {
                return StringSettingControl.SingleLine;
            }
            
            return controlType.Value switch
            {
                MControlType.SingleLine => StringSettingControl.SingleLine,
                MControlType.MultiLine => StringSettingControl.MultiLine,
                _ => throw new ArgumentOutOfRangeException(nameof(MDataSourceSetting.Control))
            };
        }

        /// <summary>
        /// A null list means no file-path keys. A null entry throws, and so does any key that
        /// doesn't match exactly one setting among allSettings.
        /// </summary>
        private static IReadOnlyList<string> GetFilePathKeys(string[]? filePathKeys, MDataSourceSetting[] allSettings)
        {
            if (filePathKeys == null)
            {
                return new List<string>();
            }
            if (filePathKeys.Any(k => k == null))
            {
                throw new MetadataPropertyNotFoundException(nameof(Pelvazo.DataSource.Api.Metadata.Serialization.MDataSourceSetting.FilePathKeys));
            }

            string? invalidDependency = filePathKeys.FirstOrDefault(k => allSettings.SingleOrDefault(s => s.Key == k) == null);
            if (invalidDependency != null)
            {
                throw new MetadataKeyNotFoundException(invalidDependency, nameof(Pelvazo.DataSource.Api.Metadata.Serialization.MDataSourceSetting.FilePathKeys));
            }

            return filePathKeys;
        }

        /// <summary>
        /// With no options block, values outside the list are not allowed.
        /// </summary>
        private static bool GetAllowValueNotFromList(MDataSourceSettingOptions? options)
        {
            return options?.AllowValueNotFromList ?? false;
        }

        /// <summary>
        /// A null Initialize gives no strategy. Otherwise primitive optioned settings accept only
        /// First as the selection.
        /// </summary>
        private static OptionedSettingInitializeStrategy? CreatePrimitiveOptionedInitializeStrategy(MSettingInitialization? mSettingInitialize)
        {
            if (mSettingInitialize == null)
            {
                return null;
            }

            return new OptionedSettingInitializeStrategy(GetPrimitiveInitializeSelection(mSettingInitialize.Select), mSettingInitialize.ReInitializeIfNotInList);
        }

        private static OptionedListSettingInitializeStrategy? CreateOptionedListSettingInitializeStrategy(MSettingInitialization? mSettingInitialize)
        {
            if (mSettingInitialize == null)
            {
                return null;
            }

            return new OptionedListSettingInitializeStrategy(GetListInitializeSelection(mSettingInitialize.Select), mSettingInitialize.ReInitializeIfNotInList);
        }

        /// <summary>
        /// A null or unsupported selection, including All, throws, because a single-value setting
        /// can't start with every option selected.
        /// </summary>
        private static OptionedSettingInitialSelection GetPrimitiveInitializeSelection(MInitializeSelection? selectType) =>
            selectType switch
            {
                MInitializeSelection.First => OptionedSettingInitialSelection.First,
                _ => throw new ArgumentOutOfRangeException(nameof(selectType), selectType, "Invalid selection for primitive optioned settings")
            };

        /// <summary>
        /// List settings accept First or All, and a null selection throws.
        /// </summary>
        private static OptionedListSettingInitialSelection GetListInitializeSelection(MInitializeSelection? selectType) =>
            selectType switch
            {
                MInitializeSelection.First => OptionedListSettingInitialSelection.First,
                MInitializeSelection.All => OptionedListSettingInitialSelection.All,
                _ => throw new ArgumentOutOfRangeException(nameof(selectType), selectType, "Invalid selection for optioned settings")
            };
    }
}
