namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
    /// <summary>
    /// Texts of the image view (upload tooltip, ribbon items), read from the embedded ImageViewText resources (manifest name
    /// GarmeFen.Portal.Controls.UserControls.ResourceControls.ImageViewText.resources).
    /// </summary>
    public class ImageViewText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal ImageViewText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("GarmeFen.Portal.Controls.UserControls.ResourceControls.ImageViewText", typeof(ImageViewText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string ToolTip_UploadImage => ResourceManager.GetString("ToolTip_UploadImage", Culture);
    }
}
