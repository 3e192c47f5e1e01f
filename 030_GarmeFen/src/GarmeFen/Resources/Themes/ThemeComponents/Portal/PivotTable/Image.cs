/*
 * Numbers the pivot table's image settings.
 */
namespace GarmeFen.Resources.Themes.ThemeComponents.Portal.PivotTable
{
    /// <summary>
    /// Has 34 members, 0 to 33, and each carries only the ImageComponent attribute.
    /// </summary>
    public enum Image :int
    {
        [ImageComponent]
        LeftArrowImage = 0,
        [ImageComponent]
        RightArrowImage = 1,
        [ImageComponent]
        UpArrowImage = 2,
        [ImageComponent]
        DownArrowImage = 3,
        [ImageComponent]
        ExpandImage = 4,
        [ImageComponent]
        CollapseImage = 5,
        [ImageComponent]
        ExpandedImage = 6,
        [ImageComponent]
        CollapsedImage = 7,
        [ImageComponent]
        ExpandHoverImage = 8,
        [ImageComponent]
        CollapseHoverImage = 9,
        [ImageComponent]
        InsertChildrenImage = 10,
        [ImageComponent]
        RemoveChildrenImage = 11,
        [ImageComponent]
        NoExpandCollapseImage = 12,
        [ImageComponent]
        CommentImage = 13,
        [ImageComponent]
        Selection = 14,
        [ImageComponent]
        RowHeaderHighlight = 15,
        /// <summary>
        /// ColumnHeaderHighlight is the last fixed value. The tail counts on from it, so ColorTile
        /// is 17 and ThinBorder is 33, and inserting mid-tail renumbers every entry that follows.
        /// </summary>
        [ImageComponent]
        ColumnHeaderHighlight = 16,
        // Named by 028's BaseThemeBuilder (another version); appended, so the numbers above stay.
        [ImageComponent] ColorTile,
        [ImageComponent] HorizBorder,
        [ImageComponent] PelvazoCommentIcon,
        [ImageComponent] PelvazoDrillAdd,
        [ImageComponent] PelvazoDrillLeft,
        [ImageComponent] PelvazoDrillLeftHover,
        [ImageComponent] PelvazoDrillLeftPressed,
        [ImageComponent] PelvazoDrillNoneIcon,
        [ImageComponent] PelvazoDrillRemove,
        [ImageComponent] PelvazoDrillUp,
        [ImageComponent] PelvazoDrillUpHover,
        [ImageComponent] PelvazoDrillUpPressed,
        [ImageComponent] PivotTableDropArrowDown,
        [ImageComponent] PivotTableDropArrowLeft,
        [ImageComponent] PivotTableDropArrowRight,
        [ImageComponent] PivotTableDropArrowUp,
        [ImageComponent] ThinBorder
    }
}
