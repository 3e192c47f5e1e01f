/*
 * Turns a slicer's set queries into summary rows, one row per slice group that has sets. For each
 * connection key in AvailableSetQueries, the matching accessible cube connection is resolved to a
 * cube definition, which may be null, and every slice group is summarised against that query. A
 * group's row pairs a title from GetSetTitle with a list node holding its label and description,
 * its localized group type and the query part summaries of its sets. Groups with no sets return
 * null and are dropped, and the rows of all connections are flattened into one sequence.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Client;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Portal.Controls.UserControls.ResourceControls;
using GarmeFen.Portal.Models.QueryParts;
using GarmeFen.Resources.Slicers;
using Pelvazo.Collections;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models;

public class SlicerSummaryBuilder : ISlicerSummaryBuilder
{
    private readonly IRootQueryPartSummaryBuilder queryPartSummaryBuilder;
    private readonly QueryPartInfoProviderFactory createQueryPartInfoProvider;

    public SlicerSummaryBuilder(IRootQueryPartSummaryBuilder queryPartSummaryBuilder, QueryPartInfoProviderFactory createQueryPartInfoProvider)
    {
        this.queryPartSummaryBuilder = queryPartSummaryBuilder;
        this.createQueryPartInfoProvider = createQueryPartInfoProvider;
    }

    public IEnumerable<PropertyRowNode> Build(IHasCubeConnections hasCubeConnections, Slicer slicer, ResourceProperties resourceProperties)
    {
        // Each key and query pair yields its own sequence of rows, and Flatten concatenates them
        // in the order of AvailableSetQueries.
        return slicer.AvailableSetQueries.Select((key, query) => Build(hasCubeConnections, key, query, slicer, resourceProperties)).Flatten();
    }

    private IEnumerable<PropertyRowNode> Build(IHasCubeConnections hasCubeConnections, ConnectionKey connectionKey, SlicerQuery query, Slicer slicer, ResourceProperties resourceProperties)
    {
        // When no accessible connection has this key the cube definition is null, and each later
        // step handles that null: the title falls back to hierarchy names and null is passed on to
        // the query part builders.
        var cubeConnectionInfo = hasCubeConnections.AccessibleConnections.FirstOrDefault(c => c.Key() == connectionKey);
        var cubeDefinition = cubeConnectionInfo == null ? null : CubeDefinitionFactory.GetCubeDef(cubeConnectionInfo);

        // NotNull removes the groups that BuildSliceGroupSummary skipped because they had no sets.
        return slicer.SliceGroups
                     .Select(g => BuildSliceGroupSummary(g, cubeDefinition, query, resourceProperties))
                     .NotNull();
    }

    [CanBeNull]
    private PropertyRowNode? BuildSliceGroupSummary(SliceGroup sliceGroup, ICubeDefinition? cubeDefinition, SlicerQuery query, ResourceProperties resourceProperties)
    {
        // Materialised once because the sets are checked for emptiness, used for the title and
        // then summarised.
        var sets = query.SliceGroupSets(sliceGroup.Dimensionality).ToArray();

        if (sets.None())
        {
            return null;
        }

        var setTitle = GetSetTitle(sliceGroup, cubeDefinition, sets, resourceProperties);

        // The order of the children is fixed: label, description, localized slice group type, then
        // the summaries of each set in turn.
        var values = new List<ISummaryNode>();
        values.AddRange(SliceGroupProperties(sliceGroup));
        values.Add(new ValueNode(sliceGroup.SliceGroupType.GetLocalized()));
        values.AddRange(sets.SelectMany(s => queryPartSummaryBuilder.Build(s, cubeDefinition, query.QueryParts, resourceProperties)));

        var children = (ISummaryNode) new ListNode(values);

        return new PropertyRowNode(setTitle, children);
    }

    /// <summary>
    /// Yields only the label and description that are not empty or whitespace, so a group with
    /// neither yields nothing here.
    /// </summary>
    private static IEnumerable<ISummaryNode> SliceGroupProperties(SliceGroup sliceGroup)
    {
        if (sliceGroup.Label.IsNotEmptyOrWhiteSpace())
        {
            yield return new PropertyNode(ResourceControlText.SliceGroupLabel, new StringNode(sliceGroup.Label));
        }

        if (sliceGroup.Description.IsNotEmptyOrWhiteSpace())
        {
            yield return new PropertyNode(ResourceControlText.Label_Description, new StringNode(sliceGroup.Description));
        }
    }

    /// <summary>
    /// Three outcomes: one set gives that set's caption; several sets without a cube definition
    /// give the hierarchy names joined by commas, for example hierarchies "Region" and "Year" give
    /// "Region, Year"; several sets with a cube definition give the dimensionality caption from
    /// that definition.
    /// </summary>
    private string GetSetTitle(SliceGroup sliceGroup, ICubeDefinition? cubeDefinition, IReadOnlyList<ISet> sets, ResourceProperties resourceProperties)
    {
        // A better title should be generated with the query part info builder, but that is only viable if the set is isolated (only one is being used in the slice group).
        // Short of that, a list of dimensions can be displayed, as the dimensions should be clear if the user knows about their slicer.
        if (sets.IsSingular())
        {
            // The provider is created for this cube definition, these sets and these resource
            // properties before the caption of the single set is read.
            var queryPartInfoProvider = createQueryPartInfoProvider(cubeDefinition, sets, resourceProperties);
            return queryPartInfoProvider.GetCaption(sets.Single());
        }

        if (cubeDefinition == null)
        {
            return sliceGroup.DimensionalityHierarchies.Select(h => h.Name).Join(", ");
        }

        return sliceGroup.Dimensionality.DimensionalityCaption(cubeDefinition);
    }
}
