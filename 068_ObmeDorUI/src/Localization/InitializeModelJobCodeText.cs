/*
 * Maps each initialize-model job code to its display text by looking up a resource key in the
 * embedded resources through one shared ResourceManager. Each property builds its key from the
 * enum name and value joined by an underscore. It reads that key fresh on every access using the
 * class-wide Culture, so changing Culture changes later reads with no cache to clear.
 */
namespace ObmeDor.UI.Localization
{
    /// <summary>
    /// Texts of the enum values marked [LocalizableEnum(typeof(InitializeModelJobCodeText))], read from the embedded InitializeModelJobCodeText resources
    /// (manifest name ObmeDor.UI.Localization.InitializeModelJobCodeText.resources) under "EnumName_Value".
    /// </summary>
    public class InitializeModelJobCodeText
    {
        /// <summary>
        /// Null until ResourceManager is first read, then reused by every property of this class.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Only code in this assembly can construct it, and nothing needs an instance because every
        /// member is static.
        /// </summary>
        internal InitializeModelJobCodeText()
        {
        }

        /// <summary>
        /// The base name must match the embedded resource's manifest name without the .resources
        /// suffix, or GetString fails with MissingManifestResourceException.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.InitializeModelJobCodeText", typeof(InitializeModelJobCodeText).Assembly);

        /// <summary>
        /// Left null, ResourceManager.GetString uses the calling thread's CurrentUICulture; because
        /// it is static, setting it affects every caller in the process.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// Each key equals its property name; a key found in no culture's resources makes GetString
        /// return null rather than throw.
        /// </summary>
        public static string InitializeModelJobCode_CreateModel => ResourceManager.GetString("InitializeModelJobCode_CreateModel", Culture);
        public static string InitializeModelJobCode_SaveModel => ResourceManager.GetString("InitializeModelJobCode_SaveModel", Culture);
        public static string InitializeModelJobCode_ImportModel => ResourceManager.GetString("InitializeModelJobCode_ImportModel", Culture);
        public static string InitializeModelJobCode_RefreshDataSource => ResourceManager.GetString("InitializeModelJobCode_RefreshDataSource", Culture);
        public static string InitializeModelJobCode_ImportSourceLookups => ResourceManager.GetString("InitializeModelJobCode_ImportSourceLookups", Culture);
        public static string InitializeModelJobCode_RefreshPipelinesConfiguration => ResourceManager.GetString("InitializeModelJobCode_RefreshPipelinesConfiguration", Culture);
        public static string InitializeModelJobCode_RefreshPipelineConfiguration => ResourceManager.GetString("InitializeModelJobCode_RefreshPipelineConfiguration", Culture);
        public static string InitializeModelJobCode_SaveChanges => ResourceManager.GetString("InitializeModelJobCode_SaveChanges", Culture);
        public static string InitializeModelJobCode_ImportAnalytics => ResourceManager.GetString("InitializeModelJobCode_ImportAnalytics", Culture);
        public static string InitializeModelJobCode_SaveModelAndDataSource => ResourceManager.GetString("InitializeModelJobCode_SaveModelAndDataSource", Culture);
        public static string InitializeModelJobCode_CubeAndWarehouseCreationValidation => ResourceManager.GetString("InitializeModelJobCode_CubeAndWarehouseCreationValidation", Culture);
        public static string InitializeModelJobCode_CreateWarehouse => ResourceManager.GetString("InitializeModelJobCode_CreateWarehouse", Culture);
        public static string InitializeModelJobCode_InitializeWarehouse => ResourceManager.GetString("InitializeModelJobCode_InitializeWarehouse", Culture);
        public static string InitializeModelJobCode_CreateCube => ResourceManager.GetString("InitializeModelJobCode_CreateCube", Culture);
        public static string InitializeModelJobCode_CreateDefaultRoles => ResourceManager.GetString("InitializeModelJobCode_CreateDefaultRoles", Culture);
    }
}
