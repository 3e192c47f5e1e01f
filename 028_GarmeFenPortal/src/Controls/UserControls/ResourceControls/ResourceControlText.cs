/*
 * Supplies the localized labels, tooltips and error texts of the resource controls as static
 * properties. Each property fetches the entry keyed by its own name through one lazily built
 * ResourceManager, in the culture given by Culture. Because nothing is cached, a change to Culture
 * shows in the very next read.
 */
namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
    /// <summary>
    /// Texts read as ResourceControlText.X, from the embedded ResourceControlText resources (manifest name GarmeFen.Portal.Controls.UserControls.ResourceControls.ResourceControlText.resources;
    /// plain English values written from the names, with {0}.. where the callers format them).
    /// </summary>
    public class ResourceControlText
    {
        /// <summary>
        /// Null until the first property is read. After that it holds the one manager that every
        /// text here goes through.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// All members are static, so the internal constructor only keeps code outside the assembly
        /// from creating instances that would serve no purpose.
        /// </summary>
        internal ResourceControlText()
        {
        }

        /// <summary>
        /// The base name passed here must match the embedded resource's manifest name minus
        /// .resources, or every lookup throws MissingManifestResourceException. The ??= assignment
        /// is not locked, so simultaneous first reads may each build a manager, and the stored one
        /// is reused from then on.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("GarmeFen.Portal.Controls.UserControls.ResourceControls.ResourceControlText", typeof(ResourceControlText).Assembly);

        /// <summary>
        /// When Culture is null, lookups use the calling thread's CurrentUICulture. Since the
        /// property is static, setting it affects every reader of these texts.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// A key with no resource entry gives null here rather than an exception, so a misspelled
        /// key only shows up as missing text at run time.
        /// </summary>
        public static string Address_InvalidProtocol => ResourceManager.GetString("Address_InvalidProtocol", Culture);
        public static string Error_OperationTimedOut => ResourceManager.GetString("Error_OperationTimedOut", Culture);
        public static string Error_QueryDiagnosisOccurred => ResourceManager.GetString("Error_QueryDiagnosisOccurred", Culture);
        public static string Label_CalculatedMember => ResourceManager.GetString("Label_CalculatedMember", Culture);
        public static string Label_Calculations => ResourceManager.GetString("Label_Calculations", Culture);
        public static string Label_Columns => ResourceManager.GetString("Label_Columns", Culture);
        public static string Label_ConditionalFormatting => ResourceManager.GetString("Label_ConditionalFormatting", Culture);
        public static string Label_DefaultDetailReportDrillThrough => ResourceManager.GetString("Label_DefaultDetailReportDrillThrough", Culture);
        public static string Label_Description => ResourceManager.GetString("Label_Description", Culture);
        public static string Label_Favorite => ResourceManager.GetString("Label_Favorite", Culture);
        public static string Label_Filters => ResourceManager.GetString("Label_Filters", Culture);
        public static string Label_NamedSet => ResourceManager.GetString("Label_NamedSet", Culture);
        public static string Label_Redo => ResourceManager.GetString("Label_Redo", Culture);
        public static string Label_Refresh => ResourceManager.GetString("Label_Refresh", Culture);
        public static string Label_Rows => ResourceManager.GetString("Label_Rows", Culture);
        public static string Label_SetAsFavorite => ResourceManager.GetString("Label_SetAsFavorite", Culture);
        public static string Label_SetAsHomepage => ResourceManager.GetString("Label_SetAsHomepage", Culture);
        public static string Label_ShowSlicersInline => ResourceManager.GetString("Label_ShowSlicersInline", Culture);
        public static string Label_Slicers => ResourceManager.GetString("Label_Slicers", Culture);
        public static string Label_Title => ResourceManager.GetString("Label_Title", Culture);
        public static string Label_Undo => ResourceManager.GetString("Label_Undo", Culture);
        public static string Label_Url => ResourceManager.GetString("Label_Url", Culture);
        public static string Message_ErrorLoadingResource => ResourceManager.GetString("Message_ErrorLoadingResource", Culture);
        public static string MissingPermalink => ResourceManager.GetString("MissingPermalink", Culture);
        public static string SliceGroupLabel => ResourceManager.GetString("SliceGroupLabel", Culture);
        public static string Tooltip_DefaultDeployAction => ResourceManager.GetString("Tooltip_DefaultDeployAction", Culture);
        public static string Tooltip_DefaultDetailReportDrillThrough => ResourceManager.GetString("Tooltip_DefaultDetailReportDrillThrough", Culture);
        /// <summary>
        /// The title and the content of one tooltip are separate keys, fetched and translated
        /// independently. ShowSlicersInline also has a plain Tooltip_ShowSlicersInline entry beside
        /// its _Title and _Content parts.
        /// </summary>
        public static string Tooltip_DefaultDetailReportDrillThrough_Title => ResourceManager.GetString("Tooltip_DefaultDetailReportDrillThrough_Title", Culture);
        public static string Tooltip_PrintDesignMode_Content => ResourceManager.GetString("Tooltip_PrintDesignMode_Content", Culture);
        public static string Tooltip_PrintDesignMode_Title => ResourceManager.GetString("Tooltip_PrintDesignMode_Title", Culture);
        public static string Tooltip_Redo => ResourceManager.GetString("Tooltip_Redo", Culture);
        public static string Tooltip_ShowSlicersInline => ResourceManager.GetString("Tooltip_ShowSlicersInline", Culture);
        public static string Tooltip_ShowSlicersInline_Content => ResourceManager.GetString("Tooltip_ShowSlicersInline_Content", Culture);
        public static string Tooltip_ShowSlicersInline_Title => ResourceManager.GetString("Tooltip_ShowSlicersInline_Title", Culture);
        /// <summary>
        /// A new text needs both a resource entry and a property with exactly the same key string.
        /// </summary>
        public static string Tooltip_Undo => ResourceManager.GetString("Tooltip_Undo", Culture);
    }
}
