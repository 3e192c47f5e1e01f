/*
 * Exposes the dashboard designer's display texts as static string properties, each looking up one
 * key in an embedded resource table through a single shared ResourceManager. The manager is built
 * lazily on the first property read. Every read passes the shared Culture to GetString, so the
 * culture in force at the moment of the read decides which localized table answers. The strings
 * themselves are never cached: each read repeats the lookup, so a change to Culture shows up on
 * the very next read. No call order is needed, because any property read creates the manager if it
 * does not exist yet.
 */
namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards
{
    /// <summary>
    /// Texts read as DashboardText.X, from the embedded DashboardText resources (manifest name GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards.DashboardText.resources;
    /// plain English values written from the names, with {0}.. where the callers format them).
    /// </summary>
    public class DashboardText
    {
        /// <summary>
        /// Backing field for ResourceManager: null until the first lookup, then the one manager
        /// that every property of this class shares.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Internal and empty, because every member is static and an instance would carry no state;
        /// code outside this assembly cannot create one.
        /// </summary>
        internal DashboardText()
        {
        }

        /// <summary>
        /// The ??= builds the manager only while the field is null, so later reads reuse the same
        /// instance. The base name must equal the embedded manifest name without its .resources
        /// suffix, and typeof(DashboardText).Assembly selects the assembly holding that table. If
        /// either is wrong, GetString throws MissingManifestResourceException instead of returning
        /// a text.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards.DashboardText", typeof(DashboardText).Assembly);

        /// <summary>
        /// Read by every property of this class and by no other class. Left null, GetString uses
        /// the current thread's CurrentUICulture. For a culture such as fr-CA the manager tries the
        /// fr-CA table, then fr, then the neutral table, and returns the first value found for the
        /// key.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// Each property is one GetString call whose quoted key, not the property name, decides the
        /// lookup, so renaming one does not rename the other. A key missing from every fallback
        /// table makes the property return null rather than throw.
        /// </summary>
        public static string DefaultCellTitle => ResourceManager.GetString("DefaultCellTitle", Culture);
        public static string Group_Cell => ResourceManager.GetString("Group_Cell", Culture);
        public static string Group_Display => ResourceManager.GetString("Group_Display", Culture);
        public static string Group_Layout => ResourceManager.GetString("Group_Layout", Culture);
        public static string Group_Mode => ResourceManager.GetString("Group_Mode", Culture);
        public static string Group_Size => ResourceManager.GetString("Group_Size", Culture);
        /// <summary>
        /// A caller passing one of these texts to string.Format gets ArgumentNullException when the
        /// key is missing and the property returns null. A translation must also keep the same
        /// {0}.. indices as the neutral text, or formatting throws FormatException.
        /// </summary>
        public static string Label_Background => ResourceManager.GetString("Label_Background", Culture);
        public static string Label_BackgroundColor => ResourceManager.GetString("Label_BackgroundColor", Culture);
        public static string Label_BackgroundTransparency => ResourceManager.GetString("Label_BackgroundTransparency", Culture);
        public static string Label_CenterHorizontally => ResourceManager.GetString("Label_CenterHorizontally", Culture);
        public static string Label_CenterVertically => ResourceManager.GetString("Label_CenterVertically", Culture);
        public static string Label_ChangeBackground => ResourceManager.GetString("Label_ChangeBackground", Culture);
        public static string Label_ClearBackground => ResourceManager.GetString("Label_ClearBackground", Culture);
        public static string Label_ClearContents => ResourceManager.GetString("Label_ClearContents", Culture);
        /// <summary>
        /// Like every other property, this one reads the current value at each access, so a control
        /// that stores the text once keeps the old language after Culture changes.
        /// </summary>
        public static string Label_CurrentSize => ResourceManager.GetString("Label_CurrentSize", Culture);
        public static string Label_DeleteSelectedCells => ResourceManager.GetString("Label_DeleteSelectedCells", Culture);
        public static string Label_Desktop => ResourceManager.GetString("Label_Desktop", Culture);
        public static string Label_DesktopWide => ResourceManager.GetString("Label_DesktopWide", Culture);
        public static string Label_Equalize => ResourceManager.GetString("Label_Equalize", Culture);
        public static string Label_ForegroundColor => ResourceManager.GetString("Label_ForegroundColor", Culture);
        public static string Label_GlobalFilters => ResourceManager.GetString("Label_GlobalFilters", Culture);
        public static string Label_GlobalSlicer => ResourceManager.GetString("Label_GlobalSlicer", Culture);
        public static string Label_Height => ResourceManager.GetString("Label_Height", Culture);
        public static string Label_ImageDisplay => ResourceManager.GetString("Label_ImageDisplay", Culture);
        public static string Label_Insert => ResourceManager.GetString("Label_Insert", Culture);
        public static string Label_MinimumSize => ResourceManager.GetString("Label_MinimumSize", Culture);
        public static string Label_NoMatchingPredefinedSize => ResourceManager.GetString("Label_NoMatchingPredefinedSize", Culture);
        /// <summary>
        /// Read from this class's own table, so its value is independent of the same-named key in
        /// ExpressionTemplateText.
        /// </summary>
        public static string Label_None => ResourceManager.GetString("Label_None", Culture);
        public static string Label_PhoneLandscape => ResourceManager.GetString("Label_PhoneLandscape", Culture);
        public static string Label_PhonePortrait => ResourceManager.GetString("Label_PhonePortrait", Culture);
        public static string Label_PrintDesignMode => ResourceManager.GetString("Label_PrintDesignMode", Culture);
        public static string Label_RemoveLinkedResource => ResourceManager.GetString("Label_RemoveLinkedResource", Culture);
        public static string Label_RenameCell => ResourceManager.GetString("Label_RenameCell", Culture);
        public static string Label_ResetPrintCellSizes => ResourceManager.GetString("Label_ResetPrintCellSizes", Culture);
        public static string Label_ResetPrintDesign => ResourceManager.GetString("Label_ResetPrintDesign", Culture);
        public static string Label_ScreenDesign => ResourceManager.GetString("Label_ScreenDesign", Culture);
        public static string Label_ShowTitles => ResourceManager.GetString("Label_ShowTitles", Culture);
        public static string Label_Size => ResourceManager.GetString("Label_Size", Culture);
        public static string Label_Split => ResourceManager.GetString("Label_Split", Culture);
        public static string Label_TabletLandscape => ResourceManager.GetString("Label_TabletLandscape", Culture);
        public static string Label_TabletPortrait => ResourceManager.GetString("Label_TabletPortrait", Culture);
        public static string Label_Transparency => ResourceManager.GetString("Label_Transparency", Culture);
        public static string Label_Width => ResourceManager.GetString("Label_Width", Culture);
        /// <summary>
        /// The Tab_ keys come as label and tooltip pairs that are looked up separately, so a
        /// translation may supply one without the other; the missing one falls back to the neutral
        /// table, or returns null if that table lacks it too.
        /// </summary>
        public static string Tab_Design_Label => ResourceManager.GetString("Tab_Design_Label", Culture);
        public static string Tab_Design_ToolTip => ResourceManager.GetString("Tab_Design_ToolTip", Culture);
        public static string Tab_View_Label => ResourceManager.GetString("Tab_View_Label", Culture);
        public static string Tab_View_ToolTip => ResourceManager.GetString("Tab_View_ToolTip", Culture);
        /// <summary>
        /// A text and its _Title variant are two distinct keys with no link between them in code; a
        /// caller showing both makes two lookups.
        /// </summary>
        public static string ToolTip_CellPadding => ResourceManager.GetString("ToolTip_CellPadding", Culture);
        public static string ToolTip_CellPadding_Title => ResourceManager.GetString("ToolTip_CellPadding_Title", Culture);
        public static string ToolTip_CellSpacing => ResourceManager.GetString("ToolTip_CellSpacing", Culture);
        public static string ToolTip_CellSpacing_Title => ResourceManager.GetString("ToolTip_CellSpacing_Title", Culture);
        public static string ToolTip_ClearBackground => ResourceManager.GetString("ToolTip_ClearBackground", Culture);
        public static string ToolTip_ClearBackground_Title => ResourceManager.GetString("ToolTip_ClearBackground_Title", Culture);
        public static string ToolTip_ClearContents => ResourceManager.GetString("ToolTip_ClearContents", Culture);
        public static string ToolTip_ClearContents_Title => ResourceManager.GetString("ToolTip_ClearContents_Title", Culture);
        public static string ToolTip_DeleteSelectedCells => ResourceManager.GetString("ToolTip_DeleteSelectedCells", Culture);
        public static string ToolTip_Equalize => ResourceManager.GetString("ToolTip_Equalize", Culture);
        public static string ToolTip_Equalize_Content => ResourceManager.GetString("ToolTip_Equalize_Content", Culture);
        public static string ToolTip_RenameCell => ResourceManager.GetString("ToolTip_RenameCell", Culture);
        public static string ToolTip_RenameCell_Title => ResourceManager.GetString("ToolTip_RenameCell_Title", Culture);
        public static string ToolTip_ScreenDesign => ResourceManager.GetString("ToolTip_ScreenDesign", Culture);
        public static string ToolTip_Split => ResourceManager.GetString("ToolTip_Split", Culture);
        /// <summary>
        /// From here on the keys start with Tooltip_ rather than ToolTip_. The default lookup
        /// compares names case-sensitively, so each property must quote exactly the casing stored
        /// in the resource table, or it returns null.
        /// </summary>
        public static string Tooltip_Background => ResourceManager.GetString("Tooltip_Background", Culture);
        public static string Tooltip_BackgroundColor => ResourceManager.GetString("Tooltip_BackgroundColor", Culture);
        public static string Tooltip_BackgroundColor_Title => ResourceManager.GetString("Tooltip_BackgroundColor_Title", Culture);
        public static string Tooltip_CenterHorizontally => ResourceManager.GetString("Tooltip_CenterHorizontally", Culture);
        public static string Tooltip_CenterHorizontally_Title => ResourceManager.GetString("Tooltip_CenterHorizontally_Title", Culture);
        public static string Tooltip_CenterVertically => ResourceManager.GetString("Tooltip_CenterVertically", Culture);
        public static string Tooltip_CenterVertically_Title => ResourceManager.GetString("Tooltip_CenterVertically_Title", Culture);
        public static string Tooltip_DefaultCellColorScheme => ResourceManager.GetString("Tooltip_DefaultCellColorScheme", Culture);
        public static string Tooltip_ForegroundColor => ResourceManager.GetString("Tooltip_ForegroundColor", Culture);
        public static string Tooltip_ForegroundColor_Title => ResourceManager.GetString("Tooltip_ForegroundColor_Title", Culture);
        public static string Tooltip_Height => ResourceManager.GetString("Tooltip_Height", Culture);
        public static string Tooltip_ImageDisplay => ResourceManager.GetString("Tooltip_ImageDisplay", Culture);
        public static string Tooltip_ImageDisplay_Title => ResourceManager.GetString("Tooltip_ImageDisplay_Title", Culture);
        public static string Tooltip_Insert => ResourceManager.GetString("Tooltip_Insert", Culture);
        public static string Tooltip_MinimumSize => ResourceManager.GetString("Tooltip_MinimumSize", Culture);
        public static string Tooltip_None => ResourceManager.GetString("Tooltip_None", Culture);
        public static string Tooltip_PrintDesignMode => ResourceManager.GetString("Tooltip_PrintDesignMode", Culture);
        public static string Tooltip_PrintDesignMode_Content => ResourceManager.GetString("Tooltip_PrintDesignMode_Content", Culture);
        public static string Tooltip_PrintDesignMode_Title => ResourceManager.GetString("Tooltip_PrintDesignMode_Title", Culture);
        public static string Tooltip_ResetPrintCellSizes_Content => ResourceManager.GetString("Tooltip_ResetPrintCellSizes_Content", Culture);
        public static string Tooltip_ResetPrintCellSizes_Title => ResourceManager.GetString("Tooltip_ResetPrintCellSizes_Title", Culture);
        public static string Tooltip_ShowSlicersInline => ResourceManager.GetString("Tooltip_ShowSlicersInline", Culture);
        public static string Tooltip_ShowSlicersInline_Title => ResourceManager.GetString("Tooltip_ShowSlicersInline_Title", Culture);
        public static string Tooltip_ShowTitles => ResourceManager.GetString("Tooltip_ShowTitles", Culture);
        public static string Tooltip_ShowTitles_Title => ResourceManager.GetString("Tooltip_ShowTitles_Title", Culture);
        public static string Tooltip_Size => ResourceManager.GetString("Tooltip_Size", Culture);
        public static string Tooltip_Transparency => ResourceManager.GetString("Tooltip_Transparency", Culture);
        public static string Tooltip_Width => ResourceManager.GetString("Tooltip_Width", Culture);
        /// <summary>
        /// Last lookup in the table. Adding a text needs both a resource entry and a property here
        /// that quotes its exact key.
        /// </summary>
        public static string Tooltip_ZoomMode => ResourceManager.GetString("Tooltip_ZoomMode", Culture);
    }
}
