namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.CubeConfiguration
{
    /// <summary>
    /// Texts of the cube configuration view, read from the embedded CubeConfigurationViewText resources (manifest name
    /// GarmeFen.Portal.Controls.UserControls.ResourceControls.CubeConfiguration.CubeConfigurationViewText.resources).
    /// </summary>
    public class CubeConfigurationViewText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal CubeConfigurationViewText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("GarmeFen.Portal.Controls.UserControls.ResourceControls.CubeConfiguration.CubeConfigurationViewText", typeof(CubeConfigurationViewText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string Label_DefaultMarker => ResourceManager.GetString("Label_DefaultMarker", Culture);
        public static string Label_RemovePerspective => ResourceManager.GetString("Label_RemovePerspective", Culture);
        public static string Label_RemovePerspectiveConfirmation => ResourceManager.GetString("Label_RemovePerspectiveConfirmation", Culture);
        public static string Tooltip_DateDimensionKeyFormat => ResourceManager.GetString("Tooltip_DateDimensionKeyFormat", Culture);
    }
}
