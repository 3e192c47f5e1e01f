/*
 * Turns data-source setting metadata into view models that carry their own display data. The first
 * factory sends an IDataSourceSettingMetadata through its Match method, with one lambda per
 * setting kind. The second does the same for UI setting metadata by acting as a visitor: the
 * metadata calls back into the Visit overload for its own type. Both factories hold the same three
 * dependencies and only pass them on. Every view model gets the disabled-condition converter, and
 * only enum and optioned kinds also get the culture and text-collection providers, which they need
 * to localize option captions.
 */
using GarmeFen.Core;
using GarmeFen.Core.Cultures;
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.UI.DataSourceMetadata;

namespace ObmeDor.UI.Models.DataSource
{
    /// <summary>
    /// Builds the non-UI view model for one setting at a time; apart from the injected services it
    /// keeps no per-call state.
    /// </summary>
    public class DataSourceSettingMetadataViewModelFactory
    {
        /// <summary>
        /// Handed to enum and optioned view models so that static option labels can be looked up in
        /// the content culture.
        /// </summary>
        private readonly ICultureProvider _cultureProvider;
        private readonly ITextCollectionProvider _textCollectionProvider;
        /// <summary>
        /// Handed to every view model so that it can convert its disabled condition when that
        /// condition is read.
        /// </summary>
        private readonly IDisabledOnConditionConverter _disabledOnConditionConverter;

        public DataSourceSettingMetadataViewModelFactory(ICultureProvider cultureProvider, ITextCollectionProvider textCollectionProvider, IDisabledOnConditionConverter disabledOnConditionConverter)
        {
            _cultureProvider = cultureProvider;
            _textCollectionProvider = textCollectionProvider;
            _disabledOnConditionConverter = disabledOnConditionConverter;
        }

        /// <summary>
        /// Match runs the one lambda that fits the concrete kind of settingMetadata and returns
        /// what that lambda builds, typed as the shared base class. For example, a password setting
        /// reaches the fourth lambda and comes back as a PasswordDataSourceSettingMetadataViewModel
        /// that holds only the converter.
        /// </summary>
        public DataSourceSettingMetadataViewModel CreateViewModel(IDataSourceSettingMetadata settingMetadata)
        {
            // The lambdas bind to Match's parameters by position, so their order has to follow
            // Match's parameter order; a lambda moved to another slot would receive a different
            // metadata type.
            return settingMetadata.Match<DataSourceSettingMetadataViewModel>(
                fileSetting => new FileDataSourceSettingMetadataViewModel(fileSetting, _disabledOnConditionConverter),
                stringSetting => new StringDataSourceSettingMetadataViewModel(stringSetting, _disabledOnConditionConverter),
                optionedStringSetting => new OptionedStringDataSourceSettingMetadataViewModel(optionedStringSetting, _cultureProvider, _textCollectionProvider, _disabledOnConditionConverter),
                passwordSetting => new PasswordDataSourceSettingMetadataViewModel(passwordSetting, _disabledOnConditionConverter),
                charSetting => new CharacterDataSourceSettingMetadataViewModel(charSetting, _disabledOnConditionConverter),
                optionedCharSetting => new OptionedCharacterDataSourceSettingMetadataViewModel(optionedCharSetting, _cultureProvider, _textCollectionProvider, _disabledOnConditionConverter),
                boolSetting => new BoolDataSourceSettingMetadataViewModel(boolSetting, _disabledOnConditionConverter),
                longSetting => new LongDataSourceSettingMetadataViewModel(longSetting, _disabledOnConditionConverter),
                optionedLongSetting => new OptionedLongDataSourceSettingMetadataViewModel(optionedLongSetting, _cultureProvider, _textCollectionProvider, _disabledOnConditionConverter),
                dateTimeSetting => new DateTimeDataSourceSettingMetadataViewModel(dateTimeSetting, _disabledOnConditionConverter),
                enumSetting => new EnumDataSourceSettingMetadataViewModel(enumSetting, _cultureProvider, _textCollectionProvider, _disabledOnConditionConverter),
                stringListSetting => new StringListDataSourceSettingMetadataViewModel(stringListSetting, _disabledOnConditionConverter),
                optionedStringListSetting => new OptionedStringListDataSourceSettingMetadataViewModel(optionedStringListSetting, _cultureProvider, _textCollectionProvider, _disabledOnConditionConverter)
            );
        }
    }

    /// <summary>
    /// Visitor for UI setting metadata. The metadata object calls the Visit overload for its own
    /// type, and the result is that kind's UI view model, which adds layout data such as row,
    /// column and label keys.
    /// </summary>
    public class DataSourceUISettingMetadataViewModelFactory : IDataSourceUISettingVisitor<IDataSourceUISettingMetadataViewModel>
    {
        /// <summary>
        /// These three fields are not used by the factory itself; they are only forwarded to the
        /// view models it creates.
        /// </summary>
        private readonly ICultureProvider cultureProvider;
        private readonly ITextCollectionProvider textCollectionProvider;
        private readonly IDisabledOnConditionConverter disabledOnConditionConverter;

        public DataSourceUISettingMetadataViewModelFactory(ICultureProvider cultureProvider, ITextCollectionProvider textCollectionProvider, IDisabledOnConditionConverter disabledOnConditionConverter)
        {
            this.cultureProvider = cultureProvider;
            this.textCollectionProvider = textCollectionProvider;
            this.disabledOnConditionConverter = disabledOnConditionConverter;
        }

        /// <summary>
        /// Each Visit overload only constructs a view model; which overload runs is chosen by the
        /// static parameter type.
        /// </summary>
        public IDataSourceUISettingMetadataViewModel Visit(IFileDataSourceUISettingMetadata fileDataSourceUISetting)
        {
            return new FileDataSourceUISettingMetadataViewModel(fileDataSourceUISetting, disabledOnConditionConverter);
        }

        public IDataSourceUISettingMetadataViewModel Visit(IStringDataSourceUISettingMetadata stringDataSourceUISetting)
        {
            return new StringDataSourceUISettingMetadataViewModel(stringDataSourceUISetting, disabledOnConditionConverter);
        }

        public IDataSourceUISettingMetadataViewModel Visit(IPasswordDataSourceUISettingMetadata passwordDataSourceUISetting)
        {
            return new PasswordDataSourceUISettingMetadataViewModel(passwordDataSourceUISetting, disabledOnConditionConverter);
        }

        public IDataSourceUISettingMetadataViewModel Visit(ICharacterDataSourceUISettingMetadata charDataSourceUISetting)
        {
            return new CharacterDataSourceUISettingMetadataViewModel(charDataSourceUISetting, disabledOnConditionConverter);
        }

        public IDataSourceUISettingMetadataViewModel Visit(IBoolDataSourceUISettingMetadata boolDataSourceUISetting)
        {
            return new BoolDataSourceUISettingMetadataViewModel(boolDataSourceUISetting, disabledOnConditionConverter);
        }

        public IDataSourceUISettingMetadataViewModel Visit(ILongDataSourceUISettingMetadata longDataSourceUISetting)
        {
            return new LongDataSourceUISettingMetadataViewModel(longDataSourceUISetting, disabledOnConditionConverter);
        }

        public IDataSourceUISettingMetadataViewModel Visit(IDateTimeDataSourceUISettingMetadata dateTimeDataSourceUISetting)
        {
            return new DateTimeDataSourceUISettingMetadataViewModel(dateTimeDataSourceUISetting, disabledOnConditionConverter);
        }

        public IDataSourceUISettingMetadataViewModel Visit(IEnumDataSourceUISettingMetadata enumDataSourceUISetting)
        {
            // Enum and optioned kinds receive the culture and text providers because their options
            // may be static lists whose labels must be localized.
            return new EnumDataSourceUISettingMetadataViewModel(enumDataSourceUISetting, cultureProvider, textCollectionProvider, disabledOnConditionConverter);
        }

        public IDataSourceUISettingMetadataViewModel Visit(IOptionedCharacterDataSourceUISettingMetadata optionedCharDataSourceUISetting)
        {
            return new OptionedCharacterDataSourceUISettingMetadataViewModel(optionedCharDataSourceUISetting, cultureProvider, textCollectionProvider, disabledOnConditionConverter);
        }

        public IDataSourceUISettingMetadataViewModel Visit(IOptionedLongDataSourceUISettingMetadata optionedLongDataSourceUISetting)
        {
            return new OptionedLongDataSourceUISettingMetadataViewModel(optionedLongDataSourceUISetting, cultureProvider, textCollectionProvider, disabledOnConditionConverter);
        }

        public IDataSourceUISettingMetadataViewModel Visit(IOptionedStringDataSourceUISettingMetadata optionedStringDataSourceUISetting)
        {
            return new OptionedStringDataSourceUISettingMetadataViewModel(optionedStringDataSourceUISetting, cultureProvider, textCollectionProvider, disabledOnConditionConverter);
        }
    }
}
