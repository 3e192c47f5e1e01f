using GarmeFen.Resources.Slicers;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.Olap.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Presentation.CellSets;

/// <summary>
///     Builds the title of a <see cref="SliceGroup" />.
/// </summary>
public class SliceGroupTitleBuilder
{
    /// <summary>
    /// Instance entry point that delegates to the static builder, so callers can hold it as an
    /// object.
    /// </summary>
    public string Title(SliceGroup sliceGroup, SlicerQuery query, ICubeDefinition cubeDef)
    {
        return BuildTitle(sliceGroup, query, cubeDef);
    }

    /// <summary>
    ///     Returns the title of the specified <see cref="SliceGroup" />.
    /// </summary>
    public static string BuildTitle(SliceGroup sliceGroup, SlicerQuery query, ICubeDefinition cubeDef)
    {
        // Falls back to the dimensionality caption when the slice group does not resolve to
        // exactly one set.
        return SingleSetTitle(sliceGroup, query, cubeDef) ?? DimensionalityTitle(sliceGroup, cubeDef);
    }

    /// <summary>
    ///     Returns the caption belonging to the single
    ///     <see cref="ISet" />
    ///     in the the specified <see cref="SliceGroup" />
    ///     or null if the label is composed of multiple sets.
    /// </summary>
    [CanBeNull]
    public static string SingleSetTitle(SliceGroup sliceGroup, SlicerQuery query, ICubeDefinition cubeDef)
    {
        var sets = query.SliceGroupSets(sliceGroup.Dimensionality);
        // Both an empty and a multi-set group return null, so the caller uses the dimensionality
        // caption.
        if (!sets.IsSingular())
            return null;
        return QueryPart.GetCaption(sets.Single(), cubeDef, query);
    }

    private static string DimensionalityTitle(SliceGroup sliceGroup, ICubeDefinition cubeDef)
    {
        return sliceGroup.Dimensionality.Caption(cubeDef);
    }
}
