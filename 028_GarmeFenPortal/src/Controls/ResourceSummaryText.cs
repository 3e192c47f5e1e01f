/*
 * Exposes each resource string as a static property that looks its key up on every read, so the
 * text follows whichever culture applies at that moment. A single ResourceManager is created on
 * first use and reused after that.
 */
namespace GarmeFen.Portal.Controls
{
    /// <summary>
    /// Texts read as ResourceSummaryText.X, from the embedded ResourceSummaryText resources (manifest name GarmeFen.Portal.Controls.ResourceSummaryText.resources;
    /// plain English values written from the names, with {0}.. where the callers format them).
    /// </summary>
    public class ResourceSummaryText
    {
        /// <summary>
        /// Stays null until the ResourceManager getter first runs; the ??= assignment then keeps
        /// that instance for the life of the process.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// The internal constructor stops other assemblies from creating instances; every member is
        /// static, so an instance would hold nothing anyway.
        /// </summary>
        internal ResourceSummaryText()
        {
        }

        /// <summary>
        /// The base name must equal the embedded resource's manifest name without the .resources
        /// suffix, and the assembly argument limits the search to the assembly holding this type.
        /// If the name does not match, every GetString call throws
        /// MissingManifestResourceException.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("GarmeFen.Portal.Controls.ResourceSummaryText", typeof(ResourceSummaryText).Assembly);

        /// <summary>
        /// Null by default, in which case GetString uses the current thread's UI culture. Because
        /// this is static, setting it changes lookups for every caller in the process, not just the
        /// current request.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// Each key string must match its resource entry exactly, so renaming a property without
        /// its key still works, but renaming the key alone does not. If the chosen culture lacks an
        /// entry, lookup falls back through parent cultures to the neutral resources, and a key
        /// missing there too yields null rather than an exception.
        /// </summary>
        public static string Description_Compare => ResourceManager.GetString("Description_Compare", Culture);
        public static string Description_Summary => ResourceManager.GetString("Description_Summary", Culture);
        public static string Label_AggregatePosition => ResourceManager.GetString("Label_AggregatePosition", Culture);
        public static string Label_Cells => ResourceManager.GetString("Label_Cells", Culture);
        public static string Label_Compare => ResourceManager.GetString("Label_Compare", Culture);
        public static string Label_CompareTo => ResourceManager.GetString("Label_CompareTo", Culture);
        public static string Label_Cube => ResourceManager.GetString("Label_Cube", Culture);
        public static string Label_CubeConnection => ResourceManager.GetString("Label_CubeConnection", Culture);
        public static string Label_Database => ResourceManager.GetString("Label_Database", Culture);
        public static string Label_EmptyFilter => ResourceManager.GetString("Label_EmptyFilter", Culture);
        public static string Label_EmptyZeroFilter => ResourceManager.GetString("Label_EmptyZeroFilter", Culture);
        public static string Label_ExportPackage => ResourceManager.GetString("Label_ExportPackage", Culture);
        public static string Label_FileProperties => ResourceManager.GetString("Label_FileProperties", Culture);
        public static string Label_FileSize => ResourceManager.GetString("Label_FileSize", Culture);
        public static string Label_FileType => ResourceManager.GetString("Label_FileType", Culture);
        public static string Label_Filter => ResourceManager.GetString("Label_Filter", Culture);
        public static string Label_Height => ResourceManager.GetString("Label_Height", Culture);
        public static string Label_MimeType => ResourceManager.GetString("Label_MimeType", Culture);
        public static string Label_NoFilter => ResourceManager.GetString("Label_NoFilter", Culture);
        public static string Label_PublishTo => ResourceManager.GetString("Label_PublishTo", Culture);
        public static string Label_Query => ResourceManager.GetString("Label_Query", Culture);
        public static string Label_Resources => ResourceManager.GetString("Label_Resources", Culture);
        public static string Label_RichTextContent => ResourceManager.GetString("Label_RichTextContent", Culture);
        public static string Label_Server => ResourceManager.GetString("Label_Server", Culture);
        public static string Label_Summary => ResourceManager.GetString("Label_Summary", Culture);
        public static string Label_SummaryOf => ResourceManager.GetString("Label_SummaryOf", Culture);
        public static string Label_Width => ResourceManager.GetString("Label_Width", Culture);
        /// <summary>
        /// Px and Sets have no prefix; they are looked up under exactly these names, like every
        /// other key.
        /// </summary>
        public static string Px => ResourceManager.GetString("Px", Culture);
        public static string Sets => ResourceManager.GetString("Sets", Culture);
        public static string Tooltip_Compare => ResourceManager.GetString("Tooltip_Compare", Culture);
        /// <summary>
        /// Tooltip strings are read the same way as labels; nothing here distinguishes one kind of
        /// text from another beyond the key.
        /// </summary>
        public static string Tooltip_Failed => ResourceManager.GetString("Tooltip_Failed", Culture);
    }
}
