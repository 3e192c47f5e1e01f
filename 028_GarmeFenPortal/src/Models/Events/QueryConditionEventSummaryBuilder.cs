/*
 * Builds the summary for a query-condition event as one resource node. In order, it holds the
 * event's property nodes, its cube connection nodes when a connection is set, and a query category
 * with three entries: the left formula, the comparison operator and the right formula. Each
 * formula is summarised part by part against one cube definition read from the event's connection.
 * Every node sequence here is a lazy iterator, so no sub-builder runs until the sequence is
 * enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Events.QueryConditionEvents;
using GarmeFen.Portal.Models.QueryParts;
using GarmeFen.Resources.Events;
using GarmeFen.Resources.Events.QueryConditionEvents;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using ControlText = GarmeFen.Portal.Controls.ResourceSummaryText;

namespace GarmeFen.Portal.Models.Events;

[ImplementationFor(typeof(QueryConditionEvent))]
public class QueryConditionEventSummaryBuilder : ResourceSummaryBuilder<QueryConditionEvent>
{
    private readonly IResourcePropertiesSummaryBuilder propertiesBuilder;
    private readonly IResourceNodeFactory resourceNodeFactory;
    private readonly ICubeConnectionInfoSummaryBuilder cubeConnectionInfoSummaryBuilder;
    private readonly IRootQueryPartSummaryBuilder queryPartSummaryBuilder;

    public QueryConditionEventSummaryBuilder
    (
        IResourcePropertiesSummaryBuilder propertiesBuilder,
        IResourceNodeFactory resourceNodeFactory,
        ICubeConnectionInfoSummaryBuilder cubeConnectionSummaryBuilder,
        IRootQueryPartSummaryBuilder queryPartSummaryBuilder
    )
    {
        this.propertiesBuilder = propertiesBuilder;
        this.resourceNodeFactory = resourceNodeFactory;
        cubeConnectionInfoSummaryBuilder = cubeConnectionSummaryBuilder;
        this.queryPartSummaryBuilder = queryPartSummaryBuilder;
    }

    protected override IResourceNode Build(QueryConditionEvent item, ISummaryResourceProvider resourceProvider)
    {
        return resourceNodeFactory.Create(item, SummaryNodes(item));
    }

    private IEnumerable<ISummaryNode> SummaryNodes(QueryConditionEvent item)
    {
        foreach (ISummaryNode node in propertiesBuilder.Build(item.Properties))
            yield return node;

        foreach (ISummaryNode node in CubeConnectionSummary(item.Connection))
            yield return node;

        // The query category is yielded unconditionally, after the property and connection nodes.
        yield return new CategoryNode(
            ControlText.Label_Query,
            QuerySummary(item)
        );
    }

    /// <summary>
    /// Returns an empty sequence for a null connection, so SummaryNodes can iterate the result
    /// without a check of its own.
    /// </summary>
    private IEnumerable<ISummaryNode> CubeConnectionSummary(ICubeConnectionInfo? connectionInfo)
    {
        if (connectionInfo is null)
            return [];

        return cubeConnectionInfoSummaryBuilder.Build(connectionInfo);
    }
    
    private IEnumerable<ISummaryNode> QuerySummary(QueryConditionEvent item)
    {
        // Fetched once when this iterator starts and shared by both formula summaries; a null
        // result is passed on as is to the part builder.
        ICubeDefinition? cubeDefinition = item.Connection.GetCubeDef();

        yield return new PropertyNode(
            QueryConditionEventViewText.Label_LeftFormula,
            [new ListNode(
                    QueryPartSummary(item.LeftFormula, cubeDefinition, item.Properties), 
                    false,
                    CompareChildren.Individually
                )
            ]
        );

        yield return OperatorSummary(item);

        yield return new PropertyNode(
            QueryConditionEventViewText.Label_RightFormula,
            [new ListNode(
                    QueryPartSummary(item.RightFormula, cubeDefinition, item.Properties), 
                    false,
                    CompareChildren.Individually
                )
            ]
        );
    }

    /// <summary>
    /// Flattens the per-part summaries of one formula in component order; each builder call also
    /// receives the formula's full component list and the resource properties.
    /// </summary>
    private IEnumerable<ISummaryNode> QueryPartSummary(
        Formula formula,
        ICubeDefinition? cubeDefinition,
        ResourceProperties? properties
    )
    {
        return formula.Components.SelectMany(
            queryPart => queryPartSummaryBuilder.Build(queryPart, cubeDefinition, formula.Components, properties)
        );
    }

    /// <summary>
    /// Maps the operator and the transitional flag to display text. GreaterThan gives the
    /// rises-above text with IsTransitional and the is-above text without it; LessThan gives
    /// falls-below or is-below in the same way. The flagged patterns must stay first, because the
    /// unflagged ones would also match them. Any other operator throws ArgumentOutOfRangeException,
    /// which surfaces only when the query category is enumerated.
    /// </summary>
    private static ISummaryNode OperatorSummary(QueryConditionEvent item)
    {
        string label = QueryConditionEventViewText.Label_ComparisonOperator;
        string operatorText = item switch
        {
            { Operator: QueryConditionOperator.GreaterThan, IsTransitional: true } => EventsText.ConditionType_RisesAbove,
            { Operator: QueryConditionOperator.GreaterThan } => EventsText.ConditionType_IsAbove,
            { Operator: QueryConditionOperator.LessThan, IsTransitional: true } => EventsText.ConditionType_FallsBelow,
            { Operator: QueryConditionOperator.LessThan } => EventsText.ConditionType_IsBelow,
            _ => throw new ArgumentOutOfRangeException()
        };
        return new PropertyNode(label, [new ValueNode(operatorText)]);
    }
}
