namespace Pelvazo.Web.Core.Localization
{
    /// <summary>
    /// Texts read as ColorPickerText.X, from the embedded ColorPickerText resources (manifest name Pelvazo.Web.Core.Localization.ColorPickerText.resources;
    /// plain English values written from the names, with {0}.. where the callers format them).
    /// </summary>
    public class ColorPickerText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal ColorPickerText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("Pelvazo.Web.Core.Localization.ColorPickerText", typeof(ColorPickerText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string Label_Default => ResourceManager.GetString("Label_Default", Culture);
        public static string Label_MoreColors => ResourceManager.GetString("Label_MoreColors", Culture);
        public static string Label_Transparent => ResourceManager.GetString("Label_Transparent", Culture);
    }
}
