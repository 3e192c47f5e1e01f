/*
 * Turns stored data source setting values into flat key/value pairs for display. Only settings
 * that the metadata defines and that also appear in the settings dictionary are visited; each one
 * dispatches through Accept to a fresh ViewModelValueProvider carrying its key and value, which
 * yields one or two pairs depending on the setting kind, and all pairs are collected into a
 * dictionary.
 */
using Autofac.AttributeExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.DataSource.Settings;
using Pelvazo.Text;
using ObmeDor.UICommon;

namespace ObmeDor.UI.Models;

[SingleInstance(As = new[] { typeof(IMetadataBasedDataSourceSettingsViewModelBuilder) })]
public class MetadataBasedDataSourceSettingsViewModelBuilder : IMetadataBasedDataSourceSettingsViewModelBuilder
{
    // Entries in settings with no matching metadata definition are dropped, and metadata settings
    // without a stored value produce nothing.
    public IDictionary<string, object> BuildViewModel(IDictionary<string, object> settings, IDataSourceMetadataModel metadata) => metadata.SettingMetadataDefinitions.AllSettingsMetadata.Where(s => settings.ContainsKey(s.Key))
                                                    .SelectMany(s => s.Accept(new ViewModelValueProvider(s.Key, settings[s.Key])))
                                                    .ToDictionary();

    // Most kinds pass the value through unchanged; passwords are masked, dates reformatted, and
    // every optioned or enum kind yields a caption pair plus a value pair.
    private class ViewModelValueProvider(string key, object value) : IDataSourceSettingMetadataVisitor<IEnumerable<KeyValuePair<string, object>>>
    {
        /// <summary>
        /// Appended to the setting key to name the caption entry, so "Region" also gets
        /// "Region_caption".
        /// </summary>
        private const string CAPTION_SUFFIX = "_caption";

        public IEnumerable<KeyValuePair<string, object>> Visit(IFileDataSourceSettingMetadata fileDataSourceSettingMetadata)
        {
            yield return new KeyValuePair<string, object>(key, value);
        }

        public IEnumerable<KeyValuePair<string, object>> Visit(IStringDataSourceSettingMetadata stringDataSourceSettingMetadata)
        {
            yield return new KeyValuePair<string, object>(key, value);
        }

        public IEnumerable<KeyValuePair<string, object>> Visit(IPasswordDataSourceSettingMetadata passwordDataSourceSettingMetadata)
        {
            // Only the masked form of the stored text is returned; the value is converted with
            // ToString first, so a null value throws here.
            yield return new KeyValuePair<string, object>(key, value.ToString().ToPasswordMask());
        }

        public IEnumerable<KeyValuePair<string, object>> Visit(ICharacterDataSourceSettingMetadata charDataSourceSettingMetadata)
        {
            yield return new KeyValuePair<string, object>(key, value);
        }

        public IEnumerable<KeyValuePair<string, object>> Visit(IBoolDataSourceSettingMetadata boolDataSourceSettingMetadata)
        {
            yield return new KeyValuePair<string, object>(key, value);
        }

        public IEnumerable<KeyValuePair<string, object>> Visit(ILongDataSourceSettingMetadata longDataSourceSettingMetadata)
        {
            yield return new KeyValuePair<string, object>(key, value);
        }

        public IEnumerable<KeyValuePair<string, object>> Visit(IDateTimeDataSourceSettingMetadata dateTimeDataSourceSettingMetadata)
        {
            // The value must be a DateTime or the cast throws; the time part is dropped and the
            // date is written as year, month and day with hyphens.
            yield return new KeyValuePair<string, object>(key, ((DateTime)value).ToString("yyyy-MM-dd"));
        }

        public IEnumerable<KeyValuePair<string, object>> Visit(IEnumDataSourceSettingMetadata enumDataSourceSettingMetadata)
        {
            // The value must be a SettingOptionCaption; for key "Region" this yields
            // "Region_caption" with the caption and "Region" with the option's value.
            yield return new KeyValuePair<string, object>(key + CAPTION_SUFFIX, ((SettingOptionCaption)value).Caption);
            yield return new KeyValuePair<string, object>(key, ((SettingOptionCaption)value).Value);
        }

        public IEnumerable<KeyValuePair<string, object>> Visit(IStringListDataSourceSettingMetadata stringListDataSourceSettingMetadata)
        {
            yield return new KeyValuePair<string, object>(key, value);
        }

        public IEnumerable<KeyValuePair<string, object>> Visit(IOptionedCharacterDataSourceSettingMetadata optionedCharDataSourceSettingMetadata)
        {
            yield return new KeyValuePair<string, object>(key + CAPTION_SUFFIX, ((SettingOptionCaption)value).Caption);
            yield return new KeyValuePair<string, object>(key, ((SettingOptionCaption)value).Value);
        }

        public IEnumerable<KeyValuePair<string, object>> Visit(IOptionedLongDataSourceSettingMetadata optionedLongDataSourceSettingMetadata)
        {
            yield return new KeyValuePair<string, object>(key + CAPTION_SUFFIX, ((SettingOptionCaption)value).Caption);
            yield return new KeyValuePair<string, object>(key, ((SettingOptionCaption)value).Value);
        }

        public IEnumerable<KeyValuePair<string, object>> Visit(IOptionedStringDataSourceSettingMetadata optionedStringDataSourceSettingMetadata)
        {
            yield return new KeyValuePair<string, object>(key + CAPTION_SUFFIX, ((SettingOptionCaption)value).Caption);
            yield return new KeyValuePair<string, object>(key, ((SettingOptionCaption)value).Value);
        }

        public IEnumerable<KeyValuePair<string, object>> Visit(IOptionedStringListDataSourceSettingMetadata optionedStringListDataSourceSettingMetadata)
        {
            // The value must be a List of SettingOptionCaption; both pairs hold lazy sequences
            // over that same list, captions under the caption key and values boxed as objects
            // under the plain key.
            yield return new KeyValuePair<string, object>(key + CAPTION_SUFFIX, ((List<SettingOptionCaption>)value).Select(v => v.Caption));
            yield return new KeyValuePair<string, object>(key, ((List<SettingOptionCaption>)value).Select(v => (object)v.Value));
        }
    }
}
