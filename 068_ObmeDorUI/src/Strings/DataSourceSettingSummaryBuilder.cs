/*
 * Turns one configured data source setting into a summary node for display. Build flattens the
 * data source's settings into a dictionary, takes the value stored under the metadata's key, and
 * hands it to a private visitor that the metadata dispatches to by setting kind. Each Visit casts
 * the raw value to the type its kind implies and wraps it in a string, boolean, value or list
 * node, while password settings yield null. Optioned kinds ask the labeled option provider for
 * display labels, and a nested visitor picks the matching option text or falls back to the stored
 * caption or the value itself.
 */
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSourceMetadata;
using ObmeDor.UI.Models;
using ObmeDor.UICommon;
using Pelvazo.Text;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Strings
{
    public class DataSourceSettingSummaryBuilder : IDataSourceSettingSummaryBuilder
    {
        private readonly ILabeledOptionProvider labeledOptionProvider;
        private readonly IDataSourceSettingDictionaryConverter dataSourceSettingDictionaryConverter;

        public DataSourceSettingSummaryBuilder(ILabeledOptionProvider labeledOptionProvider,
            IDataSourceSettingDictionaryConverter dataSourceSettingDictionaryConverter)
        {
            this.labeledOptionProvider = labeledOptionProvider;
            this.dataSourceSettingDictionaryConverter = dataSourceSettingDictionaryConverter;
        }

        public ISummaryNode Build(IDataSourceSettingMetadata settingMetadata, IConfiguredDataSource dataSource)
        {
            // Only the value under settingMetadata.Key is passed on, so the rest of the dictionary
            // is discarded after this lookup.
            var settingsDictionary = dataSourceSettingDictionaryConverter.ToDictionarySettings(dataSource.Settings);

            return settingMetadata.Accept(
                new SettingMetadataSummaryFactory(
                    settingsDictionary.Get(settingMetadata.Key),
                    dataSource,
                    labeledOptionProvider));
        }

        /// <summary>
        /// Holds one raw setting value. Because Accept picks the overload by the metadata's
        /// concrete kind, each overload casts without checking, and a value of the wrong runtime
        /// type throws InvalidCastException.
        /// </summary>
        private class SettingMetadataSummaryFactory : IDataSourceSettingMetadataVisitor<ISummaryNode>
        {
            private readonly object value;
            private readonly IConfiguredDataSource dataSource;
            private readonly ILabeledOptionProvider labeledOptionProvider;

            public SettingMetadataSummaryFactory(object value, IConfiguredDataSource dataSource, ILabeledOptionProvider labeledOptionProvider)
            {
                this.value = value;
                this.dataSource = dataSource;
                this.labeledOptionProvider = labeledOptionProvider;
            }

            public ISummaryNode Visit(IFileDataSourceSettingMetadata fileDataSourceSettingMetadata)
            {
                // An uploaded file's name takes precedence, and the setting value is shown only
                // when StoredFile reports no file.
                return new StringNode(
                    this.dataSource.StoredFile.HasFile
                        ? this.dataSource.StoredFile.FileName
                        : (string)this.value);
            }

            public ISummaryNode Visit(IStringDataSourceSettingMetadata stringDataSourceSettingMetadata)
            {
                return new StringNode((string)this.value);
            }

            public ISummaryNode Visit(IOptionedStringDataSourceSettingMetadata optionedStringDataSourceSettingMetadata)
            {
                // Optioned settings store a SettingOptionCaption that pairs the chosen value with
                // a saved caption, and that caption is the fallback when no current option
                // matches.
                var settingOptionCaption = (SettingOptionCaption)this.value;
                var stringValue = (string)settingOptionCaption.Value;

                return new StringNode(GetSelectedOptionLabel(optionedStringDataSourceSettingMetadata.Options, stringValue, settingOptionCaption.Caption));
            }

            public ISummaryNode Visit(IPasswordDataSourceSettingMetadata passwordDataSourceSettingMetadata)
            {
                // Returning null keeps password values out of the summary entirely, so callers
                // must accept a null node.
                return null;
            }

            public ISummaryNode Visit(ICharacterDataSourceSettingMetadata charDataSourceSettingMetadata)
            {
                // This unboxes, so the stored object must be a boxed char; a one-character string
                // would throw.
                return new StringNode(((char)this.value).ToString());
            }

            public ISummaryNode Visit(IOptionedCharacterDataSourceSettingMetadata optionedCharDataSourceSettingMetadata)
            {
                var settingOptionCaption = (SettingOptionCaption)this.value;
                var charValue = (char)settingOptionCaption.Value;

                return new StringNode(GetSelectedOptionLabel(optionedCharDataSourceSettingMetadata.Options, charValue, settingOptionCaption.Caption));
            }

            public ISummaryNode Visit(IBoolDataSourceSettingMetadata boolDataSourceSettingMetadata)
            {
                return new BooleanNode((bool)this.value);
            }

            public ISummaryNode Visit(ILongDataSourceSettingMetadata longDataSourceSettingMetadata)
            {
                return new StringNode(((long)this.value).ToString());
            }

            public ISummaryNode Visit(IOptionedLongDataSourceSettingMetadata optionedLongDataSourceSettingMetadata)
            {
                var settingOptionCaption = (SettingOptionCaption)this.value;
                var longValue = (long)settingOptionCaption.Value;

                return new StringNode(GetSelectedOptionLabel(optionedLongDataSourceSettingMetadata.Options, longValue, settingOptionCaption.Caption));
            }

            public ISummaryNode Visit(IDateTimeDataSourceSettingMetadata dateTimeDataSourceSettingMetadata)
            {
                // No cast is made here, and the value's own ToString is used, so a DateTime
                // formats by the current culture.
                return new StringNode(value.ToString());
            }

            public ISummaryNode Visit(IEnumDataSourceSettingMetadata enumDataSourceSettingMetadata)
            {
                var settingOptionCaption = (SettingOptionCaption)this.value;
                var stringValue = (string)settingOptionCaption.Value;

                // Unlike the other optioned kinds, this yields a ValueNode rather than a
                // StringNode.
                return new ValueNode(GetSelectedOptionLabel(enumDataSourceSettingMetadata.Options, stringValue, settingOptionCaption.Caption));
            }

            public ISummaryNode Visit(IStringListDataSourceSettingMetadata stringListDataSourceSettingMetadata)
            {
                var stringList = (System.Collections.Generic.List<string>)this.value;

                return
                    new ListNode(
                        stringList.Select(s => new StringNode(s)).OrderBy(n => n.Value, System.StringComparer.OrdinalIgnoreCase));
            }

            public ISummaryNode Visit(IOptionedStringListDataSourceSettingMetadata optionedStringListDataSourceSettingMetadata)
            {
                var items = (System.Collections.Generic.List<SettingOptionCaption>)this.value;
                // Options are fetched once for the whole list rather than per item, and sorting
                // uses the resolved caption, not the raw value.
                var labeledOptions = this.labeledOptionProvider.GetOptions(optionedStringListDataSourceSettingMetadata.Options, this.dataSource);

                return
                    new ListNode(
                        items.Select(value => new
                        {
                            Value = (string)value.Value,
                            Caption = GetMatchingLabel(value.Value, labeledOptions, value.Caption)
                        })
                        .OrderBy(v => v.Caption, System.StringComparer.OrdinalIgnoreCase)
                        .Select(v => new IdentifiedNode(v.Value, new StringNode(v.Caption))));
            }

            private static string GetMatchingLabel<TOption>(TOption value, ILabeledOptionsResult labeledOptions, string fallbackCaption)
            {
                // Dispatches on the kind of options result, and only a successful result can
                // supply an option's text.
                return
                    labeledOptions.Accept(new OptionCaptionProvider<TOption>(value, fallbackCaption));
            }

            private string GetSelectedOptionLabel<TOption>(ISettingOptions<TOption> options, TOption value, string fallbackCaption)
            {
                // Fetches labeled options for these settings and this data source on every call,
                // then leaves matching to GetMatchingLabel.
                return GetMatchingLabel(value, labeledOptionProvider.GetOptions(options, dataSource), fallbackCaption);
            }

            /// <summary>
            /// Resolves a caption for one stored value against whichever result kind the provider
            /// returned.
            /// </summary>
            private class OptionCaptionProvider<TOption> : ILabeledOptionsResultVisitor<string>
            {
                private readonly TOption value;
                private readonly string fallbackCaption;

                public OptionCaptionProvider(TOption value, string fallbackCaption)
                {
                    this.value = value;
                    this.fallbackCaption = fallbackCaption;
                }

                public string Visit(LabeledOptionsResult labeledOptionsResult)
                {
                    return
                        labeledOptionsResult.LabeledOptions
                            .SingleOrDefault(
                                t => t.Value.Equals(this.value))
                            ?.Text
                        ?? this.FallbackCaption;
                }

                public string Visit(LabeledOptionsErrorResult labeledOptionsResult)
                {
                    // Error results fall back to the saved caption instead of surfacing the error,
                    // and validation errors do the same.
                    return this.FallbackCaption;
                }

                public string Visit(LabeledOptionsValidationErrorResult labeledOptionsResult)
                {
                    return this.FallbackCaption;
                }

                private string FallbackCaption
                {
                    get
                    {
                        // With an empty saved caption and value "csv", the result is "csv"; with
                        // caption "Comma separated", it is that caption.
                        return this.fallbackCaption.IsNotEmpty()
                            ? this.fallbackCaption
                            : this.value.ToString();
                    }
                }
            }
        }
    }
}
