/*
 * Picks a slicer title. If the query holds exactly one set for the slice group's dimensionality,
 * that set's caption is used; otherwise the dimensionality's caption is used. The instance Title
 * method only delegates to the static BuildTitle.
 */
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Resources.Slicers;
using Pelvazo.Collections;
using Pelvazo.Olap.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.Controls.SimpleSlicers;

public class SliceGroupTitleBuilder : ISliceGroupTitleBuilder
{
    /// <summary>
    /// Because BuildTitle uses ??, a single set whose caption is null also falls back to the
    /// dimensionality caption.
    /// </summary>
    public string Title(SliceGroup sliceGroup, SlicerQuery query, ICubeDefinition cubeDef) => BuildTitle(sliceGroup, query, cubeDef);

    /// <summary>
    ///   <para>Builds slicer title from current picks</para>
    /// </summary>
    public static string BuildTitle(SliceGroup sliceGroup, SlicerQuery query, ICubeDefinition cubeDef) =>
        SingleSetTitle(sliceGroup, query, cubeDef) ?? DimensionalityTitle(sliceGroup, cubeDef);

    /// <summary>
    ///   <para>If this slicer contains a single set pick, that set's caption is the slicer title.</para>
    /// </summary>
    [CanBeNull]
    public static string SingleSetTitle(SliceGroup sliceGroup, SlicerQuery query, ICubeDefinition cubeDef)
    {
        var sets = query.SliceGroupSets(sliceGroup.Dimensionality);
        // Returning null here is the signal for BuildTitle to fall back, and it keeps Single below
        // from throwing on zero or several sets.
        if (!sets.IsSingular()) return null;

        return sets.Single().GetCaption(cubeDef, query);
    }

    /// <summary>
    ///   <para>Otherwise the caption of the slicer's dimensionality is the title</para>
    /// </summary>
    private static string DimensionalityTitle(SliceGroup sliceGroup, ICubeDefinition cubeDef)
        => sliceGroup.Dimensionality.Caption(cubeDef);
}
