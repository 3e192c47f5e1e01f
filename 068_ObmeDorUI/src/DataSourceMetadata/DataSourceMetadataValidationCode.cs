/*
 * Lists the validation codes for data source settings and metadata. The attributes tie the enum to
 * localized text and expose it to JavaScript.
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;
using ObmeDor.UI.Localization;

namespace ObmeDor.UI.DataSourceMetadata;

[LocalizableEnum(typeof(DataSourceMetadataValidationCodeText))]
[JavaScriptEnum("ObmeDor.UI.DataSourceMetadata")]
public enum DataSourceMetadataValidationCode {
    /// <summary>
    /// Members take implicit values starting at zero in declaration order. Inserting or reordering
    /// a member renumbers every member after it.
    /// </summary>
    DataSourceFieldIsEmpty,
    DataSourceFieldDoesNotContainToken,
    DataSourceLongSettingLessThanMinimumValue,
    DataSourceLongSettingGreaterThanMaximumValue,
    DataSourceOptionNotInOptionList,
    UserNameNotInCorrectFormat,
    DataSourceListSettingDoesNotContainItemFromOptionList,
    DataSourceListSettingIsEmpty,
    DataSourceFileIsAccessible,
    DataSourceFileIsAmbiguous,
    DataSourceMissingOAuthTokens,
    SelectedCompanyNotAvailable,
    PrimaryCompanyNotInSelectedCompaniesList,
    DataSourceOAuthTokenNotRevoked,
}
