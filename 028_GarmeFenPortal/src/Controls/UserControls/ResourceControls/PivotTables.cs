/*
 * Flag enums that configure pivot tables: which interactive modules are switched on, display and
 * behaviour options, and which ribbon options are shown.
 */
using System;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
    [Flags]
    public enum PivotTableModules
    {
        None = 0,

        /// <summary>
        /// Each module is a single bit, from 1 &lt;&lt; 0 up to 1 &lt;&lt; 9, so any mix of modules
        /// fits in one value.
        /// </summary>
        MemberPropertiesPopup = 1 << 0,

        ExpandCollapse = 1 << 1,
        HeaderReordering = 1 << 2,
        HeaderResizing = 1 << 3,
        Selection = 1 << 4,
        Sorting = 1 << 5,
        DrillDown = 1 << 6,
        TextEntry = 1 << 7,
        Paging = 1 << 8,
        FreezePanes = 1 << 9,

        /// <summary>
        /// All ORs all ten module bits: 1 + 2 + 4 + ... + 512 = 1023.
        /// </summary>
        All = MemberPropertiesPopup | ExpandCollapse | HeaderReordering | HeaderResizing | Selection | Sorting | DrillDown | TextEntry | Paging | FreezePanes
    }

    [Flags]
    public enum PivotTableOptions
    {
        /// <summary>
        /// Unlike the other two enums here, this one has no All member; options are combined one by
        /// one.
        /// </summary>
        None = 0,

        NumberedRows = 1,
        ShowSelectors = 2,
        ColumnHeadersOnly = 4,
        RowHeadersOnly = 8,
        AnnotationsAsFootnotes = 16,
        DisableMemberHiding = 32,
        DisableSorting = 64,
        HideExpandCollapse = 128,
        DrillThroughStyles = 256,
        DisableSignFlipping = 512,
        ShowAdjustmentIndicators = 1024,
        DisableLinkAttributes = 2048
    }

    [Flags]
    public enum PivotTableRibbonOptions
    {
        None = 0,

        Minimal = 1,
        MemberLevelGradient = 2,
        BreakHierarchy = 4,
        RowHeaderIndenting = 8,
        ToggleAxes = 16,

        /// <summary>
        /// All ORs the five ribbon bits: 1 + 2 + 4 + 8 + 16 = 31.
        /// </summary>
        All = Minimal | MemberLevelGradient | BreakHierarchy | RowHeaderIndenting | ToggleAxes
    }
}
