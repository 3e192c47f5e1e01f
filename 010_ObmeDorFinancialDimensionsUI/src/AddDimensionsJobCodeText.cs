/*
 * Gives typed access to the localized step texts of the add-dimensions job. Each static property
 * asks the shared ResourceManager for its own key in Culture and returns the string found, so a
 * text is looked up afresh on every read.
 */
namespace ObmeDor.FinancialDimensionsUI
{
    /// <summary>
    /// Texts of the enum values marked [LocalizableEnum(typeof(AddDimensionsJobCodeText))], read from the embedded AddDimensionsJobCodeText resources
    /// (manifest name ObmeDor.FinancialDimensionsUI.AddDimensionsJobCodeText.resources) under "EnumName_Value".
    /// </summary>
    public class AddDimensionsJobCodeText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Internal, so other assemblies cannot create instances; every member is static anyway.
        /// </summary>
        internal AddDimensionsJobCodeText()
        {
        }

        /// <summary>
        /// Built on first read, then reused from resourceMan for every later lookup.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.FinancialDimensionsUI.AddDimensionsJobCodeText", typeof(AddDimensionsJobCodeText).Assembly);

        /// <summary>
        /// Null by default, and a null culture makes ResourceManager.GetString use the calling
        /// thread's current UI culture.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// Returns null when neither the resources for Culture nor their fallbacks hold the key.
        /// </summary>
        public static string AddDimensionsJobCode_RefreshDataSourceSchema => ResourceManager.GetString("AddDimensionsJobCode_RefreshDataSourceSchema", Culture);
        public static string AddDimensionsJobCode_InitializeModel => ResourceManager.GetString("AddDimensionsJobCode_InitializeModel", Culture);
        public static string AddDimensionsJobCode_CreatePipeline => ResourceManager.GetString("AddDimensionsJobCode_CreatePipeline", Culture);
        public static string AddDimensionsJobCode_InitializeDimension => ResourceManager.GetString("AddDimensionsJobCode_InitializeDimension", Culture);
        public static string AddDimensionsJobCode_UpdateSupportingPipelines => ResourceManager.GetString("AddDimensionsJobCode_UpdateSupportingPipelines", Culture);
        public static string AddDimensionsJobCode_UpdateSupportingPipeline => ResourceManager.GetString("AddDimensionsJobCode_UpdateSupportingPipeline", Culture);
        public static string AddDimensionsJobCode_UpdatePipelines => ResourceManager.GetString("AddDimensionsJobCode_UpdatePipelines", Culture);
        public static string AddDimensionsJobCode_UpdatePipeline => ResourceManager.GetString("AddDimensionsJobCode_UpdatePipeline", Culture);
        public static string AddDimensionsJobCode_CreateDimensionPipelines => ResourceManager.GetString("AddDimensionsJobCode_CreateDimensionPipelines", Culture);
    }
}
