namespace GarmeFen.Portal.Controls.UserControls.ResourceManagement
{
    /// <summary>
    /// Texts of a resource's properties (description, tags), read from the embedded ResourcePropertiesText
    /// resources (manifest name GarmeFen.Portal.Controls.UserControls.ResourceManagement.ResourcePropertiesText.resources;
    /// plainest form: the names the code reads, in English). The client texts are served from the same
    /// ResourceManager.
    /// </summary>
    public class ResourcePropertiesText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal ResourcePropertiesText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("GarmeFen.Portal.Controls.UserControls.ResourceManagement.ResourcePropertiesText", typeof(ResourcePropertiesText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string Label_Tags => ResourceManager.GetString("Label_Tags", Culture);
    }
}
