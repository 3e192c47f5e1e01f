/*
 * Supplies localized texts for job codes used across operations, such as saving, schema refresh
 * and process scripts. Each is a static property that reads the key of its own name from a single
 * ResourceManager in the culture held by Culture.
 */
namespace ObmeDor.UI.Localization
{
    /// <summary>
    /// Texts of the enum values marked [LocalizableEnum(typeof(CommonJobCodeText))], read from the embedded CommonJobCodeText resources
    /// (manifest name ObmeDor.UI.Localization.CommonJobCodeText.resources) under "EnumName_Value".
    /// </summary>
    public class CommonJobCodeText
    {
        /// <summary>
        /// Filled by the first read of ResourceManager and kept for the life of the process.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        internal CommonJobCodeText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.CommonJobCodeText", typeof(CommonJobCodeText).Assembly);

        /// <summary>
        /// One setting for the whole class; null means the calling thread's current UI culture is
        /// used.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// The Pipelines and Pipeline forms, here and in the refresh keys, are distinct entries, so
        /// plural and singular wording can differ per language.
        /// </summary>
        public static string CommonJobCode_SavePipelines => ResourceManager.GetString("CommonJobCode_SavePipelines", Culture);
        public static string CommonJobCode_SavePipeline => ResourceManager.GetString("CommonJobCode_SavePipeline", Culture);
        public static string CommonJobCode_SaveDataSource => ResourceManager.GetString("CommonJobCode_SaveDataSource", Culture);
        public static string CommonJobCode_RefreshPipelinesSourceSchema => ResourceManager.GetString("CommonJobCode_RefreshPipelinesSourceSchema", Culture);
        public static string CommonJobCode_RefreshPipelineSourceSchema => ResourceManager.GetString("CommonJobCode_RefreshPipelineSourceSchema", Culture);
        public static string CommonJobCode_RefreshPipelinesSchemas => ResourceManager.GetString("CommonJobCode_RefreshPipelinesSchemas", Culture);
        public static string CommonJobCode_RefreshPipelineSchemas => ResourceManager.GetString("CommonJobCode_RefreshPipelineSchemas", Culture);
        /// <summary>
        /// ProcessScript, ProcessScriptWithPrefix and ProcessScriptStatement are three separate
        /// keys, and each text is returned as stored, with no formatting applied here.
        /// </summary>
        public static string CommonJobCode_ProcessScript => ResourceManager.GetString("CommonJobCode_ProcessScript", Culture);
        public static string CommonJobCode_ProcessScriptWithPrefix => ResourceManager.GetString("CommonJobCode_ProcessScriptWithPrefix", Culture);
        public static string CommonJobCode_ProcessScriptStatement => ResourceManager.GetString("CommonJobCode_ProcessScriptStatement", Culture);
        public static string CommonJobCode_DropWarehouse => ResourceManager.GetString("CommonJobCode_DropWarehouse", Culture);
        public static string CommonJobCode_PreStructureScripts => ResourceManager.GetString("CommonJobCode_PreStructureScripts", Culture);
        public static string CommonJobCode_PostStructureScripts => ResourceManager.GetString("CommonJobCode_PostStructureScripts", Culture);
    }
}
