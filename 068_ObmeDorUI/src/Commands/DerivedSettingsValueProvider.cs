/*
 * Turns a setting name and its raw string value into a typed IDataSourceSetting by finding the
 * setting's metadata and dispatching on its kind. GetSettingValue takes the one metadata entry
 * with the matching key and hands it a visitor that parses the string for that kind. Plain kinds
 * parse the value and wrap it. Optioned and enum kinds also ask the labeled option provider for
 * the options available on the given data source, then take the caption of the option that
 * matches. When no option matches or the options could not be produced, the value serves as its
 * own caption.
 */
using ObmeDor.UICommon;
using GarmeFen.Core;
using Cultures = GarmeFen.Core.Cultures;
using Pelvazo.DataSource.Api.Metadata.Model;
using Pelvazo.JsonSerialization;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.Options;
using ObmeDor.DataSource.Settings;
using ObmeDor.UI.DataSourceMetadata;
using Pelvazo.Utilities;
using Pelvazo.Web.Core;

namespace ObmeDor.UI.Commands
{
    public class DerivedSettingsValueProvider : IDerivedSettingsValueProvider
    {
        private readonly ILabeledOptionProvider labeledOptionProvider;

        public DerivedSettingsValueProvider(ILabeledOptionProvider labeledOptionProvider)
        {
            this.labeledOptionProvider = labeledOptionProvider;
        }

        public IDataSourceSetting GetSettingValue(IConfiguredDataSource dataSource, IDataSourceMetadataModel metadataModel, string propertyName, string propertyValue)
        {
            // Single throws if no metadata entry, or more than one, has this key, so the property
            // name must match exactly one setting.
            return metadataModel.SettingMetadataDefinitions.AllSettingsMetadata.Single(s => s.Key == propertyName).Accept(new SettingMetadataValueProvider(propertyValue, dataSource, labeledOptionProvider));
        }

        /// <summary>
        /// A new visitor is created per call, carrying the raw value and the data source that the
        /// options are resolved against.
        /// </summary>
        private class SettingMetadataValueProvider : IDataSourceSettingMetadataVisitor<IDataSourceSetting>
        {
            private readonly string propertyValue;
            private readonly IConfiguredDataSource dataSource;
            private readonly ILabeledOptionProvider labeledOptionProvider;

            public SettingMetadataValueProvider(string propertyValue, IConfiguredDataSource dataSource, ILabeledOptionProvider labeledOptionProvider)
            {
                this.propertyValue = propertyValue;
                this.dataSource = dataSource;
                this.labeledOptionProvider = labeledOptionProvider;
            }

            public IDataSourceSetting Visit(IFileDataSourceSettingMetadata fileDataSourceSettingMetadata)
            {
                return new DataSourceFileSetting(fileDataSourceSettingMetadata.Key, propertyValue);
            }

            public IDataSourceSetting Visit(IStringDataSourceSettingMetadata stringDataSourceSettingMetadata)
            {
                return new DataSourceStringSetting(stringDataSourceSettingMetadata.Key, propertyValue);
            }

            public IDataSourceSetting Visit(IPasswordDataSourceSettingMetadata passwordDataSourceSettingMetadata)
            {
                return new DataSourcePasswordSetting(passwordDataSourceSettingMetadata.Key, propertyValue);
            }

            public IDataSourceSetting Visit(ICharacterDataSourceSettingMetadata charDataSourceSettingMetadata)
            {
                // Convert.ToChar on a string needs exactly one character; an empty or longer
                // string throws FormatException.
                return new DataSourceCharacterSetting(charDataSourceSettingMetadata.Key, Convert.ToChar(propertyValue));
            }

            public IDataSourceSetting Visit(IBoolDataSourceSettingMetadata boolDataSourceSettingMetadata)
            {
                // Bool, long and DateTime values go through ReflectionHelper with the current
                // formatting culture. DataSourceSettingsSetDateTimeCommand, by contrast, parses
                // with the invariant culture.
                return new DataSourceBooleanSetting(boolDataSourceSettingMetadata.Key, (bool)ReflectionHelper.ConvertFromString(propertyValue, typeof(bool), Cultures.CurrentCultures.Formatting));
            }

            public IDataSourceSetting Visit(ILongDataSourceSettingMetadata longDataSourceSettingMetadata)
            {
                return new DataSourceLongSetting(longDataSourceSettingMetadata.Key, (long)ReflectionHelper.ConvertFromString(propertyValue, typeof(long), Cultures.CurrentCultures.Formatting));
            }

            public IDataSourceSetting Visit(IDateTimeDataSourceSettingMetadata dateTimeDataSourceSettingMetadata)
            {
                return new DataSourceDateTimeSetting(dateTimeDataSourceSettingMetadata.Key, (DateTime)ReflectionHelper.ConvertFromString(propertyValue, typeof(DateTime), Cultures.CurrentCultures.Formatting));
            }

            public IDataSourceSetting Visit(IEnumDataSourceSettingMetadata enumDataSourceSettingMetadata)
            {
                // A null value is replaced by an empty string before matching, so the option
                // lookup and the default caption both work on a non-null value.
                var selectedOption = GetSelectedOptionLabel(enumDataSourceSettingMetadata.Options, propertyValue ?? "");
                // The stored value is the matched option's value as text and the caption is its
                // label; with no match, both come from the input text.
                return new DataSourceEnumSetting(enumDataSourceSettingMetadata.Key, selectedOption.Caption, selectedOption.Value.ToString()!);
            }

            public IDataSourceSetting Visit(IStringListDataSourceSettingMetadata stringListDataSourceSettingMetadata)
            {
                return new DataSourceStringListSetting(stringListDataSourceSettingMetadata.Key, propertyValue.PelvazoFromClientJson<List<string>>());
            }

            public IDataSourceSetting Visit(IOptionedCharacterDataSourceSettingMetadata optionedCharDataSourceSettingMetadata)
            {
                var selectedOptionValue = GetSelectedOptionLabel(optionedCharDataSourceSettingMetadata.Options, Convert.ToChar(propertyValue));
                return new DataSourceOptionedCharacterSetting(optionedCharDataSourceSettingMetadata.Key, selectedOptionValue.Caption, Convert.ToChar(selectedOptionValue.Value));
            }

            public IDataSourceSetting Visit(IOptionedLongDataSourceSettingMetadata optionedLongDataSourceSettingMetadata)
            {
                // The long is parsed once and used both to match an option and as the stored
                // value. For example, 7 with no matching option is kept as 7 with the caption "7".
                var value = (long)ReflectionHelper.ConvertFromString(propertyValue, typeof(long), Cultures.CurrentCultures.Formatting);
                return new DataSourceOptionedLongSetting(optionedLongDataSourceSettingMetadata.Key, GetSelectedOptionLabel(optionedLongDataSourceSettingMetadata.Options, value).Caption, value);
            }

            public IDataSourceSetting Visit(IOptionedStringDataSourceSettingMetadata optionedStringDataSourceSettingMetadata)
            {
                var sel = GetSelectedOptionLabel(optionedStringDataSourceSettingMetadata.Options, propertyValue);
                // Only the caption comes from the matched option; the stored value is always the
                // raw input string.
                return new DataSourceOptionedStringSetting(optionedStringDataSourceSettingMetadata.Key, sel.Caption, propertyValue);
            }

            public IDataSourceSetting Visit(IOptionedStringListDataSourceSettingMetadata optionedStringListDataSourceSettingMetadata)
            {
                // Options are fetched once for the whole list, not once per element.
                var optionProvider = GetOptionProvider(optionedStringListDataSourceSettingMetadata.Options);

                // Each string in the parsed list is matched on its own, so elements without an
                // option keep their text as caption, and the output keeps the input order.
                var selectedList = propertyValue.PelvazoFromClientJson<List<string>>().Select(v => GetMatchingOptionLabel(v, optionProvider)).ToList();

                return new DataSourceOptionedStringListSetting(optionedStringListDataSourceSettingMetadata.Key,
                    selectedList.Select(l => new OptionedString(l.Caption, l.Value.ToString()!)).ToList());
            }

            /// <summary>
            /// Fetches the options for this data source and returns the caption entry that matches
            /// the value.
            /// </summary>
            private SettingOptionCaption GetSelectedOptionLabel<TOption>(ISettingOptions<TOption> options, TOption value)
            {
                return GetMatchingOptionLabel(value, GetOptionProvider(options));
            }

            private ILabeledOptionsResult GetOptionProvider<TOption>(ISettingOptions<TOption> options)
            {
                return labeledOptionProvider.GetOptions(options, dataSource);
            }

            private static SettingOptionCaption GetMatchingOptionLabel<TOption>(TOption? value, ILabeledOptionsResult labeledOptionProvider)
            {
                return labeledOptionProvider.Accept(new SettingOptionCaptionFactory<TOption>(value));
            }

            /// <summary>
            /// Visitor over the three option-result kinds; each kind yields a caption entry for the
            /// stored value.
            /// </summary>
            private class SettingOptionCaptionFactory<TOption> : ILabeledOptionsResultVisitor<SettingOptionCaption>
            {
                private readonly TOption? value;

                public SettingOptionCaptionFactory(TOption? value)
                {
                    this.value = value;
                }

                public SettingOptionCaption Visit(LabeledOptionsResult labeledOptionsResult)
                {
                    // SingleOrDefault throws if two options share the value. When nothing matches
                    // and Safe yields null, the ?? falls back to the default caption.
                    return labeledOptionsResult.LabeledOptions.SingleOrDefault(t => t.Value.Equals(value))
                        .Safe(CreateSettingOptionCaption) ?? DefaultOptionCaption;
                }

                /// <summary>
                /// An error while producing the options does not fail the conversion: the value is
                /// kept with its own text as caption. The validation-error result below is handled
                /// the same way.
                /// </summary>
                public SettingOptionCaption Visit(LabeledOptionsErrorResult labeledOptionsResult)
                {
                    return DefaultOptionCaption;
                }

                public SettingOptionCaption Visit(LabeledOptionsValidationErrorResult labeledOptionsResult)
                {
                    return DefaultOptionCaption;
                }

                private static SettingOptionCaption CreateSettingOptionCaption(LabeledOption matchingType)
                {
                    return new SettingOptionCaption(matchingType.Value!, matchingType.Text);
                }

                /// <summary>
                /// The default uses the value as both value and caption text; for example, 'x'
                /// gives the caption "x".
                /// </summary>
                private SettingOptionCaption DefaultOptionCaption => new SettingOptionCaption(value!, value!.ToString());
            }
        }
    }
}
