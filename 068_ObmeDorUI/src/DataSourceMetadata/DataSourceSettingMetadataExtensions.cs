/*
 * Lets callers branch on the concrete kind of a setting's metadata by passing thirteen lambdas,
 * one per kind, instead of writing a visitor class. Match wraps the lambdas in a private
 * VisitorAdapter and hands it to metadata.Accept. The metadata's Accept then calls the Visit
 * overload for its own kind, and that overload forwards to the matching stored lambda and returns
 * its result. The adapter is created per call, and it does not outlive that call.
 */
using System;
using Pelvazo.Attributes;
using Pelvazo.DataSource.Api.Metadata.Model;

namespace ObmeDor.UI.DataSourceMetadata;

public static class DataSourceSettingMetadataExtensions
{
    /// <summary>
    /// The result is whatever the selected lambda returns, so any side effects come only from that
    /// lambda.
    /// </summary>
    [Pure]
    public static T Match<T>(this IDataSourceSettingMetadata     metadata,
                             [InstantHandle] Func<IFileDataSourceSettingMetadata, T> fileSetting,
                             [InstantHandle] Func<IStringDataSourceSettingMetadata, T> stringSetting,
                             [InstantHandle] Func<IOptionedStringDataSourceSettingMetadata, T> optionedStringSetting,
                             [InstantHandle] Func<IPasswordDataSourceSettingMetadata, T> passwordSetting,
                             [InstantHandle] Func<ICharacterDataSourceSettingMetadata, T> charSetting,
                             [InstantHandle] Func<IOptionedCharacterDataSourceSettingMetadata, T> optionedCharSetting,
                             [InstantHandle] Func<IBoolDataSourceSettingMetadata, T> boolSetting,
                             [InstantHandle] Func<ILongDataSourceSettingMetadata, T> longSetting,
                             [InstantHandle] Func<IOptionedLongDataSourceSettingMetadata, T> optionedLongSetting,
                             [InstantHandle] Func<IDateTimeDataSourceSettingMetadata, T> dateTimeSetting,
                             [InstantHandle] Func<IEnumDataSourceSettingMetadata, T> enumSetting,
                             [InstantHandle] Func<IStringListDataSourceSettingMetadata, T> stringListSetting,
                             [InstantHandle]
                             Func<IOptionedStringListDataSourceSettingMetadata, T> optionedStringListSetting)
    {
        // Which lambda runs is decided inside the metadata's Accept implementation, not here. The
        // lambdas are not checked for null, so a null one fails with NullReferenceException only
        // if its own kind is the one visited.
        return metadata.Accept(new VisitorAdapter<T>(fileSetting,
                                                     stringSetting,
                                                     optionedStringSetting,
                                                     passwordSetting,
                                                     charSetting,
                                                     optionedCharSetting,
                                                     boolSetting,
                                                     longSetting,
                                                     optionedLongSetting,
                                                     dateTimeSetting,
                                                     enumSetting,
                                                     stringListSetting,
                                                     optionedStringListSetting));
    }

    /// <summary>
    /// Implements the visitor interface by storing one delegate per metadata kind and forwarding
    /// each Visit overload to its delegate, with no logic of its own.
    /// </summary>
    private sealed class VisitorAdapter<T> : IDataSourceSettingMetadataVisitor<T>
    {
        /// <summary>
        /// Parameters arrive in the same order as Match's, and each is copied into the field for
        /// its kind. Nothing is validated here, so nulls are kept as given.
        /// </summary>
        public VisitorAdapter(Func<IFileDataSourceSettingMetadata, T>           fileSetting,
                              Func<IStringDataSourceSettingMetadata, T>         stringSetting,
                              Func<IOptionedStringDataSourceSettingMetadata, T> optionedStringSetting,
                              Func<IPasswordDataSourceSettingMetadata, T>       passwordSetting,
                              Func<ICharacterDataSourceSettingMetadata, T>      charSetting,
                              Func<IOptionedCharacterDataSourceSettingMetadata, T>
                                  optionedCharSetting,
                              Func<IBoolDataSourceSettingMetadata, T>    boolSetting,
                              Func<ILongDataSourceSettingMetadata, T>    longSetting,
                              Func<IOptionedLongDataSourceSettingMetadata, T>
                                  optionedLongSetting,
                              Func<IDateTimeDataSourceSettingMetadata, T>
                                  dateTimeSetting,
                              Func<IEnumDataSourceSettingMetadata, T> enumSetting,
                              Func<IStringListDataSourceSettingMetadata, T>
                                  stringListSetting,
                              Func<IOptionedStringListDataSourceSettingMetadata, T>
                                  optionedStringListSetting)
        {
            fileHandler = fileSetting;
            stringHandler = stringSetting;
            optionedStringHandler = optionedStringSetting;
            passwordHandler = passwordSetting;
            charHandler = charSetting;
            optionedCharHandler = optionedCharSetting;
            boolHandler = boolSetting;
            longHandler = longSetting;
            optionedLongHandler = optionedLongSetting;
            dateTimeHandler = dateTimeSetting;
            enumHandler = enumSetting;
            stringListHandler = stringListSetting;
            optionedStringListHandler = optionedStringListSetting;
        }

        /// <summary>
        /// Each overload is chosen by the static parameter type at the call inside Accept, so a
        /// metadata object reaches exactly the handler for the interface it passes itself as.
        /// </summary>
        public T Visit(IFileDataSourceSettingMetadata fileDataSourceSettingMetadata) { return fileHandler(fileDataSourceSettingMetadata); }

        public T Visit(IStringDataSourceSettingMetadata stringDataSourceSettingMetadata)
        {
            return stringHandler(stringDataSourceSettingMetadata);
        }

        /// <summary>
        /// Password metadata has its own handler and is not routed through the string handler.
        /// </summary>
        public T Visit(IPasswordDataSourceSettingMetadata passwordDataSourceSettingMetadata)
        {
            return passwordHandler(passwordDataSourceSettingMetadata);
        }

        public T Visit(ICharacterDataSourceSettingMetadata charDataSourceSettingMetadata)
        {
            return charHandler(charDataSourceSettingMetadata);
        }

        public T Visit(IBoolDataSourceSettingMetadata boolDataSourceSettingMetadata)
        {
            return boolHandler(boolDataSourceSettingMetadata);
        }

        public T Visit(ILongDataSourceSettingMetadata longDataSourceSettingMetadata)
        {
            return longHandler(longDataSourceSettingMetadata);
        }

        public T Visit(IDateTimeDataSourceSettingMetadata dateTimeDataSourceSettingMetadata)
        {
            return dateTimeHandler(dateTimeDataSourceSettingMetadata);
        }

        public T Visit(IEnumDataSourceSettingMetadata enumDataSourceSettingMetadata)
        {
            return enumHandler(enumDataSourceSettingMetadata);
        }

        public T Visit(IStringListDataSourceSettingMetadata stringListDataSourceSettingMetadata)
        {
            return stringListHandler(stringListDataSourceSettingMetadata);
        }

        /// <summary>
        /// Optioned kinds have separate handlers from their plain counterparts, so a caller must
        /// supply both even if it treats them alike.
        /// </summary>
        public T Visit(IOptionedCharacterDataSourceSettingMetadata optionedCharDataSourceSettingMetadata)
        {
            return optionedCharHandler(optionedCharDataSourceSettingMetadata);
        }

        public T Visit(IOptionedLongDataSourceSettingMetadata optionedLongDataSourceSettingMetadata)
        {
            return optionedLongHandler(optionedLongDataSourceSettingMetadata);
        }

        public T Visit(IOptionedStringDataSourceSettingMetadata optionedStringDataSourceSettingMetadata)
        {
            return optionedStringHandler(optionedStringDataSourceSettingMetadata);
        }

        /// <summary>
        /// The last of the thirteen overloads; each Func field has exactly one overload reading it.
        /// </summary>
        public T Visit(IOptionedStringListDataSourceSettingMetadata
                           optionedStringListDataSourceSettingMetadata)
        {
            return optionedStringListHandler(optionedStringListDataSourceSettingMetadata);
        }

        /// <summary>
        /// Field order differs from the constructor's assignment order, which has no effect because
        /// each field is set by name.
        /// </summary>
        private readonly Func<IStringDataSourceSettingMetadata, T> stringHandler;
        private readonly Func<IOptionedStringDataSourceSettingMetadata, T> optionedStringHandler;
        private readonly Func<IPasswordDataSourceSettingMetadata, T> passwordHandler;
        private readonly Func<ICharacterDataSourceSettingMetadata, T> charHandler;
        private readonly Func<IOptionedCharacterDataSourceSettingMetadata, T> optionedCharHandler;
        private readonly Func<IBoolDataSourceSettingMetadata, T> boolHandler;
        private readonly Func<ILongDataSourceSettingMetadata, T> longHandler;
        private readonly Func<IOptionedLongDataSourceSettingMetadata, T> optionedLongHandler;
        private readonly Func<IDateTimeDataSourceSettingMetadata, T> dateTimeHandler;
        private readonly Func<IEnumDataSourceSettingMetadata, T> enumHandler;
        private readonly Func<IStringListDataSourceSettingMetadata, T> stringListHandler;
        private readonly Func<IOptionedStringListDataSourceSettingMetadata, T> optionedStringListHandler;
        private readonly Func<IFileDataSourceSettingMetadata, T> fileHandler;
    }
}
