/*
 * Supplies the display text for the two deployment types, database only and database with
 * dimensional. Each is looked up by its EnumName_Value key in the embedded resources using the
 * static Culture.
 */
namespace ObmeDor.UI.Models
{
    /// <summary>
    /// Texts of the enum values marked [LocalizableEnum(typeof(DimensionalModelDeploymentTypeText))], read from the embedded DimensionalModelDeploymentTypeText resources
    /// (manifest name ObmeDor.UI.Models.DimensionalModelDeploymentTypeText.resources) under "EnumName_Value".
    /// </summary>
    public class DimensionalModelDeploymentTypeText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal DimensionalModelDeploymentTypeText()
        {
        }

        /// <summary>
        /// Built lazily on first access and kept for the life of the process; every later property
        /// read reuses this instance and the resource sets it has already loaded.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Models.DimensionalModelDeploymentTypeText", typeof(DimensionalModelDeploymentTypeText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string DimensionalModelDeploymentType_Database => ResourceManager.GetString("DimensionalModelDeploymentType_Database", Culture);
        public static string DimensionalModelDeploymentType_DatabaseAndDimensional => ResourceManager.GetString("DimensionalModelDeploymentType_DatabaseAndDimensional", Culture);
    }
}
