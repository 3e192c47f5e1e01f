/*
 * Serves the deployment-type texts as static properties: the first read creates one
 * ResourceManager over the embedded resources and later reads reuse it, and each property looks up
 * its own key in Culture.
 */
namespace ObmeDor.UI.Models
{
    /// <summary>
    /// Texts of the enum values marked [LocalizableEnum(typeof(TabularModelDeploymentTypeText))], read from the embedded TabularModelDeploymentTypeText resources
    /// (manifest name ObmeDor.UI.Models.TabularModelDeploymentTypeText.resources) under "EnumName_Value".
    /// </summary>
    public class TabularModelDeploymentTypeText
    {
        /// <summary>
        /// Null until ResourceManager is first read.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        internal TabularModelDeploymentTypeText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("ObmeDor.UI.Models.TabularModelDeploymentTypeText", typeof(TabularModelDeploymentTypeText).Assembly);

        /// <summary>
        /// While null, lookups use the calling thread's current UI culture.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// GetString returns null when no resource has this key.
        /// </summary>
        public static string TabularModelDeploymentType_Database => ResourceManager.GetString("TabularModelDeploymentType_Database", Culture);
        public static string TabularModelDeploymentType_DatabaseAndTabular => ResourceManager.GetString("TabularModelDeploymentType_DatabaseAndTabular", Culture);
    }
}
