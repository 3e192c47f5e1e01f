/*
 * Fills in a starting value for a data source setting when its current value is not among the
 * options now offered. Initialize hands the setting metadata to the InitialValueProvider visitor,
 * which picks an overload by metadata kind. The optioned kinds fetch labeled options for the same
 * configured data source, compare them with the setting's current value, and build a replacement
 * from the first option or, for string lists, optionally from all options. A non-null result is
 * written back through UpdateSetting. Any other kind, a missing strategy, a matching value or a
 * failed option lookup gives null and leaves the setting as it is.
 */
using ObmeDor.UICommon;
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.Options;
using ObmeDor.DataSource.Settings;
using ObmeDor.UI.DataSourceMetadata;
using Pelvazo.Utilities;
using OptionedListSettingInitialSelection = Pelvazo.DataSource.Api.Metadata.Model.OptionedListSettingInitialSelection;
using OptionedSettingInitialSelection = Pelvazo.DataSource.Api.Metadata.Model.OptionedSettingInitialSelection;

namespace ObmeDor.UI.DataSource
{
    public class DataSourceSettingInitializer : IDataSourceSettingInitializer
    {
        private readonly IConfiguredDataSource dataSource;
        private readonly ILabeledOptionProvider labeledOptionProvider;

        public DataSourceSettingInitializer(IConfiguredDataSource dataSource, ILabeledOptionProvider labeledOptionProvider)
        {
            this.dataSource = dataSource;
            this.labeledOptionProvider = labeledOptionProvider;
        }

        public void Initialize(IDataSourceSettingMetadata settingMetadata)
        {
            // The visitor gets the same data source that UpdateSetting later writes to, so the
            // value it compares against is the one being replaced.
            var initialSetting = settingMetadata.Accept(new InitialValueProvider(dataSource, labeledOptionProvider));
            if (initialSetting != null)
            {
                dataSource.UpdateSetting(initialSetting);
            }
        }

        /// <summary>
        /// Each Visit overload returns the replacement setting, or null when the current value
        /// should stay, and never writes to the data source itself.
        /// </summary>
        private class InitialValueProvider : IDataSourceSettingMetadataVisitor<IDataSourceSetting>
        {
            private readonly IConfiguredDataSource dataSource;
            private readonly ILabeledOptionProvider labeledOptionProvider;

            public InitialValueProvider(IConfiguredDataSource dataSource, ILabeledOptionProvider labeledOptionProvider)
            {
                this.dataSource = dataSource;
                this.labeledOptionProvider = labeledOptionProvider;
            }

            /// <summary>
            /// The nine kinds without options (file, string, password, character, bool, long,
            /// date-time, enum and string list) have no initialization rule here and always return
            /// null.
            /// </summary>
            public IDataSourceSetting Visit(IFileDataSourceSettingMetadata fileDataSourceSettingMetadata)
            {
                return null;
            }

            public IDataSourceSetting Visit(IStringDataSourceSettingMetadata stringDataSourceSettingMetadata)
            {
                return null;
            }

            public IDataSourceSetting Visit(IPasswordDataSourceSettingMetadata passwordDataSourceSettingMetadata)
            {
                return null;
            }

            public IDataSourceSetting Visit(ICharacterDataSourceSettingMetadata charDataSourceSettingMetadata)
            {
                return null;
            }

            public IDataSourceSetting Visit(IBoolDataSourceSettingMetadata boolDataSourceSettingMetadata)
            {
                return null;
            }

            public IDataSourceSetting Visit(ILongDataSourceSettingMetadata longDataSourceSettingMetadata)
            {
                return null;
            }

            public IDataSourceSetting Visit(IDateTimeDataSourceSettingMetadata dateTimeDataSourceSettingMetadata)
            {
                return null;
            }

            public IDataSourceSetting Visit(IEnumDataSourceSettingMetadata enumDataSourceSettingMetadata)
            {
                return null;
            }

            public IDataSourceSetting Visit(IStringListDataSourceSettingMetadata stringListDataSourceSettingMetadata)
            {
                return null;
            }

            public IDataSourceSetting Visit(IOptionedCharacterDataSourceSettingMetadata optionedCharDataSourceSettingMetadata)
            {
                // The data source must already hold a setting for this key, because its Value and
                // Caption are read directly to build the current-value pair.
                var existing = dataSource.Settings.FindUsingMetadata(optionedCharDataSourceSettingMetadata);
                var result = GetInitialOptionedValue(optionedCharDataSourceSettingMetadata, optionedCharDataSourceSettingMetadata.InitializeStrategy, new SettingOptionCaption(existing.Value, existing.Caption));
                // The chosen option's value goes through Convert.ToChar, so an option whose value
                // cannot be turned into a single character throws here instead of returning null.
                return result == null ? null : new DataSourceOptionedCharacterSetting(optionedCharDataSourceSettingMetadata.Key, result.Caption, Convert.ToChar(result.Value));
            }

            public IDataSourceSetting Visit(IOptionedLongDataSourceSettingMetadata optionedLongDataSourceSettingMetadata)
            {
                var existing = dataSource.Settings.FindUsingMetadata(optionedLongDataSourceSettingMetadata);
                var result = GetInitialOptionedValue(optionedLongDataSourceSettingMetadata, optionedLongDataSourceSettingMetadata.InitializeStrategy, new SettingOptionCaption(existing.Value, existing.Caption));
                // Convert.ToInt64 parses or widens the option value; for example an option value
                // of "42" becomes 42L.
                return result == null ? null : new DataSourceOptionedLongSetting(optionedLongDataSourceSettingMetadata.Key, result.Caption, Convert.ToInt64(result.Value));
            }

            public IDataSourceSetting Visit(IOptionedStringDataSourceSettingMetadata optionedStringDataSourceSettingMetadata)
            {
                var existing = dataSource.Settings.FindUsingMetadata(optionedStringDataSourceSettingMetadata);
                var result = GetInitialOptionedValue(optionedStringDataSourceSettingMetadata, optionedStringDataSourceSettingMetadata.InitializeStrategy, new SettingOptionCaption(existing.Value, existing.Caption));
                return result == null ? null : new DataSourceOptionedStringSetting(optionedStringDataSourceSettingMetadata.Key, result.Caption, result.Value.ToString());
            }

            public IDataSourceSetting Visit(IOptionedStringListDataSourceSettingMetadata optionedStringListDataSourceSettingMetadata)
            {
                var initializeStrategy = optionedStringListDataSourceSettingMetadata.InitializeStrategy;
                // Without a strategy there is nothing to apply, so this returns before any option
                // lookup is made.
                if (initializeStrategy == null)
                {
                    return null;
                }

                var existing = dataSource.Settings.FindUsingMetadata(optionedStringListDataSourceSettingMetadata);
                // A null list means the option lookup ended in an error or validation-error
                // result.
                var options = GetOptions(optionedStringListDataSourceSettingMetadata.Options);
                var settingValues = existing.Value.Select(s => new SettingOptionCaption(s.Value, s.Caption));
                // The current list is kept if at least one of its values is still offered. For
                // example, current values {"a","x"} against options {"a","b"} keep the setting,
                // while an empty current list never matches and falls through to initialization.
                if (options == null || IsValueInOptions(settingValues, options))
                {
                    return null;
                }


                switch (initializeStrategy.Select)
                {
                    case OptionedListSettingInitialSelection.First:
                        // First builds a one-item list from the first available option and wraps
                        // it in a list setting under the metadata's key.
                        return options.FirstOrDefault()
                            .Safe(CreateOptionedStringSetting)?
                            .ToEnumerable()
                            .Safe(s => new DataSourceOptionedStringListSetting(optionedStringListDataSourceSettingMetadata.Key, s));
                    // All builds the setting from every available option, and an empty option
                    // list produces no setting at all.
                    case OptionedListSettingInitialSelection.All:
                        var noneAvailableOptions = options.NullIfEmpty()
                            ?.Select(CreateOptionedStringSetting)
                            .ToList();
                        return noneAvailableOptions == null ? null : new DataSourceOptionedStringListSetting(optionedStringListDataSourceSettingMetadata.Key, noneAvailableOptions);
                    default:
                        // Any Select value other than First or All throws, rather than quietly
                        // leaving the setting unset.
                        throw new ArgumentOutOfRangeException(nameof(initializeStrategy.Select), initializeStrategy.Select, "Invalid initialize strategy for setting type");
                }
            }

            /// <summary>
            /// Shared by the three scalar optioned kinds: it returns the value and caption to
            /// store, or null to keep the current value. The strategy check runs first, so no
            /// options are fetched when there is no strategy.
            /// </summary>
            private SettingOptionCaption GetInitialOptionedValue<T>(
                IOptionedDataSourceSettingMetadata<T> settingMetadata,
                OptionedSettingInitializeStrategy initializeStrategy,
                ISettingValue value)
            {
                if (initializeStrategy == null)
                {
                    return null;
                }

                var options = GetOptions(settingMetadata.Options);


                // A null options list (failed lookup) and a current value that is already offered
                // both end here with no change.
                if (options == null || IsValueInOptions(value, options))
                {
                    return null;
                }

                switch (initializeStrategy.Select)
                {
                    case OptionedSettingInitialSelection.First:
                        // Only First is handled for scalar settings; the option's Text becomes the
                        // stored caption.
                        return options.FirstOrDefault().Safe(CreateCaptionedSetting);
                    default:
                        throw new ArgumentOutOfRangeException(nameof(initializeStrategy.Select), initializeStrategy.Select, "Invalid initialize strategy for setting type");
                }
            }

            /// <summary>
            /// Both sides are compared as strings, so values of different types still match when
            /// their text is equal; for example option value 5L and setting value "5" both give
            /// "5".
            /// </summary>
            private static bool IsValueInOptions(ISettingValue setting, IEnumerable<LabeledOption> options)
            {
                return options.Any(o => o.Value.ToString() == setting.Value.ToString());
            }
            /// <summary>
            /// Unlike the scalar overload, this compares raw values with default equality rather
            /// than their text, and is true as soon as any one value is among the options.
            /// </summary>
            private static bool IsValueInOptions(IEnumerable<ISettingValue> values, IEnumerable<LabeledOption> options)
            {
                return values.Select(v => v.Value).Intersect(options.Select(o => o.Value)).Any();
            }

            /// <summary>
            /// Asks the provider for the options given the metadata and data source, then unwraps
            /// the result with LabelOptionsProvider, so callers see either the list or null.
            /// </summary>
            private IReadOnlyList<LabeledOption> GetOptions<T>(ISettingOptions<T> options)
            {
                return labeledOptionProvider.GetOptions(options, dataSource)
                    .Accept(new LabelOptionsProvider());
            }

            private static SettingOptionCaption CreateCaptionedSetting(LabeledOption option)
            {
                return new SettingOptionCaption(option.Value, option.Text);
            }

            private static IOptionedString CreateOptionedStringSetting(LabeledOption option)
            {
                // The option's Text becomes the item's caption, and its value is stored as a
                // string.
                return new OptionedString(option.Text, option.Value.ToString());
            }
        }

        /// <summary>
        /// Maps a successful lookup to its option list and both error results to null, which the
        /// Visit methods treat as "leave the setting unchanged".
        /// </summary>
        private class LabelOptionsProvider : ILabeledOptionsResultVisitor<IReadOnlyList<LabeledOption>>
        {
            public IReadOnlyList<LabeledOption> Visit(LabeledOptionsResult labeledOptionsResult)
            {
                return labeledOptionsResult.LabeledOptions;
            }

            public IReadOnlyList<LabeledOption> Visit(LabeledOptionsErrorResult labeledOptionsResult)
            {
                return null;
            }

            public IReadOnlyList<LabeledOption> Visit(LabeledOptionsValidationErrorResult labeledOptionsResult)
            {
                return null;
            }
        }
    }
}
