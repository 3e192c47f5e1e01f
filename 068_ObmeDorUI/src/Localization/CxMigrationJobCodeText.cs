/*
 * Provides localized texts for the Cx migration job codes, from loading cube settings and the cube
 * model to importing and configuring pipelines. Each property reads the key of its own name from
 * one shared ResourceManager.
 */
namespace ObmeDor.UI.Localization
{
    /// <summary>
    /// Texts of the enum values marked [LocalizableEnum(typeof(CxMigrationJobCodeText))], read from the embedded CxMigrationJobCodeText resources
    /// (manifest name ObmeDor.UI.Localization.CxMigrationJobCodeText.resources) under "EnumName_Value".
    /// </summary>
    public class CxMigrationJobCodeText
    {
        /// <summary>
        /// Set on first access to ResourceManager and reused afterwards.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        internal CxMigrationJobCodeText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.CxMigrationJobCodeText", typeof(CxMigrationJobCodeText).Assembly);

        /// <summary>
        /// Null leaves the choice to the current UI culture; any other value applies to all
        /// properties of this class.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// The lookup happens on every read, and a key found in no resource set gives null.
        /// </summary>
        public static string CxMigrationJobCode_LoadCubeSettings => ResourceManager.GetString("CxMigrationJobCode_LoadCubeSettings", Culture);
        public static string CxMigrationJobCode_LoadCubeModel => ResourceManager.GetString("CxMigrationJobCode_LoadCubeModel", Culture);
        public static string CxMigrationJobCode_ImportDateSettings => ResourceManager.GetString("CxMigrationJobCode_ImportDateSettings", Culture);
        public static string CxMigrationJobCode_ImportPipelines => ResourceManager.GetString("CxMigrationJobCode_ImportPipelines", Culture);
        public static string CxMigrationJobCode_ImportPipeline => ResourceManager.GetString("CxMigrationJobCode_ImportPipeline", Culture);
        public static string CxMigrationJobCode_ConfigurePipelines => ResourceManager.GetString("CxMigrationJobCode_ConfigurePipelines", Culture);
    }
}
