using GarmeFen.Resources.ImportExport;
using Pelvazo.Localization;

namespace GarmeFen.Resources.MissingMembers
{
    /// <summary>
    /// Kinds of cube schema element that can go missing; Root is the top of a remap tree.
    /// </summary>
    [LocalizableEnum(typeof(ImportResourceText))]
    public enum MissingMemberType
    {
        None,
        Root,
        MeasuresHierarchy,
        MeasureGroup,
        Measure,
        Dimension,
        Hierarchy,
        DimensionAttribute,
        Level,
        NamedSet,
        Member,
        MemberProperty,
        /// <summary>
        /// Members whose hierarchy can no longer be found.
        /// </summary>
        OrphanedMemberHierarchy
    }
}
