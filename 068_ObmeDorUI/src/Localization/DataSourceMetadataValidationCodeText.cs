/*
 * Turns data source metadata validation codes into localized messages: each static property reads
 * the key of its own name from one ResourceManager, in the culture held by Culture. The codes
 * cover empty or malformed settings, values outside a minimum or maximum, options missing from
 * their lists, file access, company selection and OAuth tokens.
 */
namespace ObmeDor.UI.Localization
{
    /// <summary>
    /// Texts of the enum values marked [LocalizableEnum(typeof(DataSourceMetadataValidationCodeText))], read from the embedded DataSourceMetadataValidationCodeText resources
    /// (manifest name ObmeDor.UI.Localization.DataSourceMetadataValidationCodeText.resources) under "EnumName_Value".
    /// </summary>
    public class DataSourceMetadataValidationCodeText
    {
        /// <summary>
        /// Created lazily by the first ResourceManager read, then shared by all fourteen
        /// properties.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        internal DataSourceMetadataValidationCodeText()
        {
        }

        /// <summary>
        /// The manager is tied to this type's assembly, so the resources have to be embedded there.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.DataSourceMetadataValidationCodeText", typeof(DataSourceMetadataValidationCodeText).Assembly);

        /// <summary>
        /// A null Culture means lookups use the calling thread's current UI culture.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// GetString runs on each read, so a change to Culture takes effect for the next message;
        /// keys absent from every resource set yield null.
        /// </summary>
        public static string DataSourceMetadataValidationCode_DataSourceFieldIsEmpty => ResourceManager.GetString("DataSourceMetadataValidationCode_DataSourceFieldIsEmpty", Culture);
        public static string DataSourceMetadataValidationCode_DataSourceFieldDoesNotContainToken => ResourceManager.GetString("DataSourceMetadataValidationCode_DataSourceFieldDoesNotContainToken", Culture);
        /// <summary>
        /// The minimum and maximum messages are separate keys, and any limit shown in the text has
        /// to be supplied by callers, since nothing is formatted here.
        /// </summary>
        public static string DataSourceMetadataValidationCode_DataSourceLongSettingLessThanMinimumValue => ResourceManager.GetString("DataSourceMetadataValidationCode_DataSourceLongSettingLessThanMinimumValue", Culture);
        public static string DataSourceMetadataValidationCode_DataSourceLongSettingGreaterThanMaximumValue => ResourceManager.GetString("DataSourceMetadataValidationCode_DataSourceLongSettingGreaterThanMaximumValue", Culture);
        public static string DataSourceMetadataValidationCode_DataSourceOptionNotInOptionList => ResourceManager.GetString("DataSourceMetadataValidationCode_DataSourceOptionNotInOptionList", Culture);
        public static string DataSourceMetadataValidationCode_UserNameNotInCorrectFormat => ResourceManager.GetString("DataSourceMetadataValidationCode_UserNameNotInCorrectFormat", Culture);
        public static string DataSourceMetadataValidationCode_DataSourceListSettingDoesNotContainItemFromOptionList => ResourceManager.GetString("DataSourceMetadataValidationCode_DataSourceListSettingDoesNotContainItemFromOptionList", Culture);
        public static string DataSourceMetadataValidationCode_DataSourceListSettingIsEmpty => ResourceManager.GetString("DataSourceMetadataValidationCode_DataSourceListSettingIsEmpty", Culture);
        public static string DataSourceMetadataValidationCode_DataSourceFileIsAccessible => ResourceManager.GetString("DataSourceMetadataValidationCode_DataSourceFileIsAccessible", Culture);
        public static string DataSourceMetadataValidationCode_DataSourceFileIsAmbiguous => ResourceManager.GetString("DataSourceMetadataValidationCode_DataSourceFileIsAmbiguous", Culture);
        /// <summary>
        /// The OAuth token messages, one for missing tokens and one for tokens not revoked, are
        /// distinct entries.
        /// </summary>
        public static string DataSourceMetadataValidationCode_DataSourceMissingOAuthTokens => ResourceManager.GetString("DataSourceMetadataValidationCode_DataSourceMissingOAuthTokens", Culture);
        public static string DataSourceMetadataValidationCode_SelectedCompanyNotAvailable => ResourceManager.GetString("DataSourceMetadataValidationCode_SelectedCompanyNotAvailable", Culture);
        public static string DataSourceMetadataValidationCode_PrimaryCompanyNotInSelectedCompaniesList => ResourceManager.GetString("DataSourceMetadataValidationCode_PrimaryCompanyNotInSelectedCompaniesList", Culture);
        public static string DataSourceMetadataValidationCode_DataSourceOAuthTokenNotRevoked => ResourceManager.GetString("DataSourceMetadataValidationCode_DataSourceOAuthTokenNotRevoked", Culture);
    }
}
