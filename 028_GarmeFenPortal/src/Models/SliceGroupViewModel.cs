/*
 * Carries one slice group's data to the client and builds it from a slice group, its slicer, the
 * slicer query and a cube connection. The cube definition and the query's sets for the group's
 * dimensionality decide the allowed slice group types and the default label. The first unique name
 * gives the hierarchy text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Portal.Controls.SimpleSlicers;
using GarmeFen.Resources.Slicers;
using Pelvazo.Collections;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Models;

[UsedInTypeScript]
public class SliceGroupViewModel
{
    [CanBeNull]
    public string? Label { get; set; }
    public string? DefaultLabel { get; set; }

    [CanBeNull]
    public string? Description { get; set; }
    public bool IsFocused { get; set; }
    public IEnumerable<SliceGroupTypes>? SliceGroupTypeOptions { get; set; }
    public SliceGroupTypes CurrentSliceGroupType { get; set; }
    public IEnumerable<string>? Dimensionality { get; set; }
    public Guid SlicerResourceId { get; set; }
    public string? Hierarchy { get; set; }
    public string? HierarchyIcon { get; set; }
    public ClientConnectionKey? ConnectionKey { get; set; }

    public static SliceGroupViewModel CreateSliceGroupViewModel(
        SliceGroup sliceGroup,
        Slicer slicer,
        SlicerQuery query,
        ICubeConnectionInfo connection
    )
    {
        var cube = CubeDefinitionFactory.GetCubeDef(connection);
        var sets = query.SliceGroupSets(sliceGroup.Dimensionality);
        var sliceGroupTypes = SliceGroupTypeChooser.AvailableSliceGroupTypesEnumerable(
            slicer,
            cube,
            sliceGroup.Dimensionality,
            sets
        );

        // When IsSingular holds, the caption of that one set is used; otherwise the
        // dimensionality's caption is used.
        var defaultLabel = sets.IsSingular()
            ? sets.Single().GetCaption(cube, query)
            : sliceGroup.Dimensionality.Caption(cube);

        // Square brackets are stripped from the first unique name, so a name like
        // [Date].[Calendar] becomes Date.Calendar; First throws if the group has no unique names.
        var dimensionSchema = sliceGroup.DimensionalityUniqueNames.First().Replace("[", string.Empty).Replace("]", string.Empty);

        var uriResolver = ContentUrlResolver.Instance;
        var viewModel = new SliceGroupViewModel()
        {
            Label = sliceGroup.Label ?? defaultLabel,
            DefaultLabel = defaultLabel,
            Description = sliceGroup.Description,
            Dimensionality = sliceGroup.DimensionalityUniqueNames.ToList(),
            SliceGroupTypeOptions = sliceGroupTypes,
            CurrentSliceGroupType = sliceGroup.SliceGroupType,
            SlicerResourceId = slicer.Id,
            Hierarchy = dimensionSchema,
            HierarchyIcon = uriResolver.Create(PortalContent.Controls_TreeViews_DimensionTrees_Images_Hierarchy_svg),
            IsFocused = false,
            ConnectionKey = new()
            {
                DatabaseName = sliceGroup.ConnectionKey.DatabaseName,
                CubeName = sliceGroup.ConnectionKey.CubeName
            }
        };

        return viewModel;
    }
}
