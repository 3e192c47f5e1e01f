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
        OrphanedMemberHierarchy,
        // The names 028's MissingMemberTreeNode (another version) reads: Attribute is this enum's
        // DimensionAttribute; the cube, calculation measures and text rows are kinds no tree builder here makes.
        Cube,
        CalculationMeasure,
        Text,
        Attribute = DimensionAttribute
    }
}
