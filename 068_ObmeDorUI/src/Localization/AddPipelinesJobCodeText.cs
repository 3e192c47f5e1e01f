/*
 * Gives each add-pipelines job code a localized text through a static property that looks up the
 * key of the same name in one shared ResourceManager, using the culture in Culture. The class has
 * no instance state, and its internal constructor keeps code outside its assembly from creating
 * it.
 */
namespace ObmeDor.UI.Localization
{
    /// <summary>
    /// Texts of the enum values marked [LocalizableEnum(typeof(AddPipelinesJobCodeText))], read from the embedded AddPipelinesJobCodeText resources
    /// (manifest name ObmeDor.UI.Localization.AddPipelinesJobCodeText.resources) under "EnumName_Value".
    /// </summary>
    public class AddPipelinesJobCodeText
    {
        /// <summary>
        /// Created on first use of ResourceManager, then reused by every property of this class.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        internal AddPipelinesJobCodeText()
        {
        }

        /// <summary>
        /// The ??= assignment builds the manager only while the field is still null, so every later
        /// access returns that same instance.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.AddPipelinesJobCodeText", typeof(AddPipelinesJobCodeText).Assembly);

        /// <summary>
        /// When null, ResourceManager.GetString uses the current UI culture; setting it changes the
        /// language of every property below at once.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// Each property does a fresh GetString lookup on every read and returns null if the key is
        /// in no resource set; singular and plural keys such as CreatePipeline and CreatePipelines
        /// are separate entries.
        /// </summary>
        public static string AddPipelinesJobCode_CreatePipelines => ResourceManager.GetString("AddPipelinesJobCode_CreatePipelines", Culture);
        public static string AddPipelinesJobCode_CreatePipeline => ResourceManager.GetString("AddPipelinesJobCode_CreatePipeline", Culture);
        public static string AddPipelinesJobCode_TestDataSource => ResourceManager.GetString("AddPipelinesJobCode_TestDataSource", Culture);
        public static string AddPipelinesJobCode_PreviewAndProfilePipelines => ResourceManager.GetString("AddPipelinesJobCode_PreviewAndProfilePipelines", Culture);
        public static string AddPipelinesJobCode_PreviewAndProfilePipeline => ResourceManager.GetString("AddPipelinesJobCode_PreviewAndProfilePipeline", Culture);
        public static string AddPipelinesJobCode_PreviewPipeline => ResourceManager.GetString("AddPipelinesJobCode_PreviewPipeline", Culture);
        public static string AddPipelinesJobCode_ProfilePipeline => ResourceManager.GetString("AddPipelinesJobCode_ProfilePipeline", Culture);
        public static string AddPipelinesJobCode_ConfigurePipelinesFromSource => ResourceManager.GetString("AddPipelinesJobCode_ConfigurePipelinesFromSource", Culture);
        public static string AddPipelinesJobCode_ConfigurePipelineFromSource => ResourceManager.GetString("AddPipelinesJobCode_ConfigurePipelineFromSource", Culture);
        /// <summary>
        /// The three relationship detection keys, Source, Data and Date, differ by one word and are
        /// separate entries.
        /// </summary>
        public static string AddPipelinesJobCode_SourceRelationshipDetection => ResourceManager.GetString("AddPipelinesJobCode_SourceRelationshipDetection", Culture);
        public static string AddPipelinesJobCode_DataRelationshipDetection => ResourceManager.GetString("AddPipelinesJobCode_DataRelationshipDetection", Culture);
        public static string AddPipelinesJobCode_DateRelationshipDetection => ResourceManager.GetString("AddPipelinesJobCode_DateRelationshipDetection", Culture);
        public static string AddPipelinesJobCode_ConfigurePipelinesFromData => ResourceManager.GetString("AddPipelinesJobCode_ConfigurePipelinesFromData", Culture);
        public static string AddPipelinesJobCode_DetectPrimaryKeys => ResourceManager.GetString("AddPipelinesJobCode_DetectPrimaryKeys", Culture);
        public static string AddPipelinesJobCode_SetInitialColumnSelection => ResourceManager.GetString("AddPipelinesJobCode_SetInitialColumnSelection", Culture);
        public static string AddPipelinesJobCode_GenerateTruncatedDateColumns => ResourceManager.GetString("AddPipelinesJobCode_GenerateTruncatedDateColumns", Culture);
        public static string AddPipelinesJobCode_PopulateAnalytics => ResourceManager.GetString("AddPipelinesJobCode_PopulateAnalytics", Culture);
        public static string AddPipelinesJobCode_UpdateDataSupplierColumns => ResourceManager.GetString("AddPipelinesJobCode_UpdateDataSupplierColumns", Culture);
    }
}
