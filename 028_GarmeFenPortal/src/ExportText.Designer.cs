namespace GarmeFen.Portal
{
    /// <summary>
    /// Texts of the resource export (ExportController), read from the embedded ExportText resources
    /// (manifest name GarmeFen.Portal.ExportText.resources).
    /// </summary>
    public class ExportText
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal ExportText()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("GarmeFen.Portal.ExportText", typeof(ExportText).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string Message_ExportNotFound => ResourceManager.GetString("Message_ExportNotFound", Culture);
        public static string Message_InsufficientPermissionToExport => ResourceManager.GetString("Message_InsufficientPermissionToExport", Culture);
    }
}
