/*
 * Supplies display texts for model-server validation codes: server availability, and whether the
 * warehouse and cube connections are stale, failed or not yet tested. Each property reads a
 * resource key of the form EnumName_Value from one lazily created ResourceManager using the static
 * Culture. The text therefore follows whatever Culture holds at the moment of the read.
 */
namespace ObmeDor.UI.Localization
{
    /// <summary>
    /// Texts of the enum values marked [LocalizableEnum(typeof(ModelServerValidationCodeText))], read from the embedded ModelServerValidationCodeText resources
    /// (manifest name ObmeDor.UI.Localization.ModelServerValidationCodeText.resources) under "EnumName_Value".
    /// </summary>
    public class ModelServerValidationCodeText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal ModelServerValidationCodeText()
        {
        }

        /// <summary>
        /// Created once on first use; the base name is a literal string tied to this class's own
        /// resource file, so it must stay in step with that file's manifest name.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Localization.ModelServerValidationCodeText", typeof(ModelServerValidationCodeText).Assembly);

        /// <summary>
        /// Null unless set, in which case lookups use the calling thread's current UI culture.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string ModelServerValidationCode_ModelServerNotAvailable => ResourceManager.GetString("ModelServerValidationCode_ModelServerNotAvailable", Culture);
        public static string ModelServerValidationCode_WarehouseConnectionStatusStale => ResourceManager.GetString("ModelServerValidationCode_WarehouseConnectionStatusStale", Culture);
        public static string ModelServerValidationCode_WarehouseConnectionFailed => ResourceManager.GetString("ModelServerValidationCode_WarehouseConnectionFailed", Culture);
        public static string ModelServerValidationCode_WarehouseConnectionNotTested => ResourceManager.GetString("ModelServerValidationCode_WarehouseConnectionNotTested", Culture);
        public static string ModelServerValidationCode_CubeConnectionStatusStale => ResourceManager.GetString("ModelServerValidationCode_CubeConnectionStatusStale", Culture);
        public static string ModelServerValidationCode_CubeConnectionFailed => ResourceManager.GetString("ModelServerValidationCode_CubeConnectionFailed", Culture);
        public static string ModelServerValidationCode_CubeConnectionNotTested => ResourceManager.GetString("ModelServerValidationCode_CubeConnectionNotTested", Culture);
    }
}
