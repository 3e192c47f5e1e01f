/*
 * Turns hierarchy analytics into a summary tree for display. Build wraps the nodes from
 * CreateNodes in a list node, and they appear in a fixed order: an inline list of levels first,
 * then an optional force-natural notice, then an optional description. Each level is resolved
 * against the pipeline schema to get a display name.
 */
namespace ObmeDor.UI.Models;

using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Core.Analytics;
using Core.DomainModel.Pipelines.Results;
using Localization;
using GarmeFen.Core.Localization;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

[SingleInstance(As = new[] { typeof(IHierarchySummaryBuilder) })]
public class HierarchySummaryBuilder : IHierarchySummaryBuilder
{
    public ISummaryNode Build(IHierarchyAnalytics analytics, IPipelineTableSchema pipelineSchema) =>
        new ListNode(CreateNodes(analytics, pipelineSchema), true);

    private static IEnumerable<ISummaryNode> CreateNodes(IHierarchyAnalytics item, IPipelineTableSchema pipelineSchema)
    {
        // Select's index overload gives each level its zero-based position, which Level puts into
        // the node id.
        yield return new InlineListNode(true, item.Levels.Select((HierarchyLevel l, int pos) => Level(l, pipelineSchema, pos)));
        if (item.ForceNatural)
        {
            yield return new StringNode(PipelineText.Hierarchy_ForceNatural);
        }

        // The description node is only added when there is a description, and it shows the default
        // culture value.
        if (!item.Description.IsNullOrEmpty())
        {
            yield return new PropertyNode(PipelineText.Description, new StringNode(item.Description.DefaultCultureValue));
        }
    }

    // Builds an id of the form position:name, so two levels with the same name stay distinct; for
    // example, a level at index 2 whose column displays Region becomes "2:Region".
    private static ISummaryNode Level(HierarchyLevel level, IPipelineTableSchema pipelineSchema, int pos)
    {
        var column = pipelineSchema[level.AttributeId];
        // A level whose attribute has no column in the schema still gets a node: its id uses the
        // raw attribute id, and its text is the missing-column message.
        if (column == null)
        {
            return new IdentifiedNode($"{pos}:{level.AttributeId}", new StringNode(HierarchyText.MissingLevelColumn));
        }

        var names = column.Name.Display;
        return new IdentifiedNode($"{pos}:{names}", new StringNode(names));
    }
}
