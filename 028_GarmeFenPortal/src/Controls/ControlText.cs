/*
 * Supplies the localized labels, tooltips, titles and messages shared by the portal's controls,
 * each fetched by key from the ControlText resources when it is read. One ResourceManager is
 * created on first use and reused by every property. When Culture is set, it overrides the current
 * UI culture for all lookups. A key absent from the resources yields null, not an exception, so a
 * control can receive null for a label.
 */
namespace GarmeFen.Portal.Controls
{
    /// <summary>
    /// Texts shared by the portal's controls, read from the embedded ControlText resources
    /// (manifest name GarmeFen.Portal.Controls.ControlText.resources).
    /// </summary>
    public class ControlText
    {
        /// <summary>
        /// Assigned lazily by the ResourceManager getter and shared by all threads and requests.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        internal ControlText()
        {
        }

        /// <summary>
        /// A wrong base name makes GetString throw MissingManifestResourceException on the first
        /// lookup instead of returning null.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("GarmeFen.Portal.Controls.ControlText", typeof(ControlText).Assembly);

        /// <summary>
        /// Process-wide, so assigning it for one request changes the language that every other
        /// caller sees.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// The key string is the property name exactly, so renaming the property alone breaks the
        /// lookup.
        /// </summary>
        public static string Elllipsis => ResourceManager.GetString("Elllipsis", Culture);
        public static string ErrorMessage_NotSupportedForThisRelease => ResourceManager.GetString("ErrorMessage_NotSupportedForThisRelease", Culture);
        public static string Label_Apply => ResourceManager.GetString("Label_Apply", Culture);
        public static string Label_Cancel => ResourceManager.GetString("Label_Cancel", Culture);
        public static string Label_Default => ResourceManager.GetString("Label_Default", Culture);
        public static string Label_Description => ResourceManager.GetString("Label_Description", Culture);
        public static string Label_DisplayFolder => ResourceManager.GetString("Label_DisplayFolder", Culture);
        public static string Label_DisplayUnits => ResourceManager.GetString("Label_DisplayUnits", Culture);
        /// <summary>
        /// Label_NaN and Tooltip_NaN are separate keys, so a label and its tooltip are translated
        /// independently.
        /// </summary>
        public static string Label_NaN => ResourceManager.GetString("Label_NaN", Culture);
        public static string Label_Name => ResourceManager.GetString("Label_Name", Culture);
        public static string Label_No => ResourceManager.GetString("Label_No", Culture);
        public static string Label_NumberFormat => ResourceManager.GetString("Label_NumberFormat", Culture);
        public static string Label_Ok => ResourceManager.GetString("Label_Ok", Culture);
        public static string Label_OpenResource => ResourceManager.GetString("Label_OpenResource", Culture);
        public static string Label_Optional => ResourceManager.GetString("Label_Optional", Culture);
        public static string Label_Query => ResourceManager.GetString("Label_Query", Culture);
        public static string Label_Remove => ResourceManager.GetString("Label_Remove", Culture);
        public static string Label_Resources => ResourceManager.GetString("Label_Resources", Culture);
        public static string Label_Save => ResourceManager.GetString("Label_Save", Culture);
        public static string Label_Title => ResourceManager.GetString("Label_Title", Culture);
        public static string Label_WorkingDate => ResourceManager.GetString("Label_WorkingDate", Culture);
        public static string Label_Yes => ResourceManager.GetString("Label_Yes", Culture);
        /// <summary>
        /// Values come back exactly as stored; any formatting with arguments happens in the caller.
        /// </summary>
        public static string Message_PrintingGenerating => ResourceManager.GetString("Message_PrintingGenerating", Culture);
        public static string Message_PrintingNotSupported => ResourceManager.GetString("Message_PrintingNotSupported", Culture);
        public static string Message_ResourceViewNotSupported => ResourceManager.GetString("Message_ResourceViewNotSupported", Culture);
        public static string PivotTable_Error => ResourceManager.GetString("PivotTable_Error", Culture);
        public static string Title_UnsavedChanges => ResourceManager.GetString("Title_UnsavedChanges", Culture);
        public static string Title_Warning => ResourceManager.GetString("Title_Warning", Culture);
        public static string ToolTip_DisplayFolder => ResourceManager.GetString("ToolTip_DisplayFolder", Culture);
        public static string Tooltip_NaN => ResourceManager.GetString("Tooltip_NaN", Culture);
        /// <summary>
        /// Tooltip_NoPermission and Tooltip_UserCannotOpenResource are distinct keys, each
        /// translated on its own.
        /// </summary>
        public static string Tooltip_NoPermission => ResourceManager.GetString("Tooltip_NoPermission", Culture);
        public static string Tooltip_UserCannotOpenResource => ResourceManager.GetString("Tooltip_UserCannotOpenResource", Culture);
    }
}
