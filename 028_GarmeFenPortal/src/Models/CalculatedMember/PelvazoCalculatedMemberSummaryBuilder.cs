/*
 * Builds the summary tree shown for a calculated member resource. Build passes ResourceSummary's
 * sequence to the resource node factory. That sequence joins the generic property rows, any
 * connection info, and one category holding a table of calculated-member rows. The property and
 * connection parts are built as soon as ResourceSummary runs. The calculated-member rows come from
 * iterators, so they are produced only when the sequence is enumerated. Rows that resolve query
 * parts need a cube definition, so they appear only for members that have a connection.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Controls.UserControls.ResourceControls;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.CalculatedMembers;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.ExpressionTemplates;
using GarmeFen.Portal.Models.QueryParts;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models.CalculatedMember;

[ImplementationFor(typeof(PelvazoCalculatedMember))]
public class PelvazoCalculatedMemberSummaryBuilder : ResourceSummaryBuilder<PelvazoCalculatedMember>
{
    public PelvazoCalculatedMemberSummaryBuilder(
        IResourcePropertiesSummaryBuilder propertiesBuilder,
        ICubeConnectionInfoSummaryBuilder connectionInfoBuilder,
        IRootQueryPartSummaryBuilder queryPartSummaryBuilder,
        IPelvazoCalculatedMemberFormulaSummaryBuilder formulaSummaryBuilder,
        IResourceNodeFactory resourceNodeFactory,
        INumberFormatSummaryBuilder numberFormatSummaryBuilder)
    {
        _propertiesBuilder = propertiesBuilder;
        _connectionInfoBuilder = connectionInfoBuilder;
        _queryPartSummaryBuilder = queryPartSummaryBuilder;
        _formulaSummaryBuilder = formulaSummaryBuilder;
        _resourceNodeFactory = resourceNodeFactory;
        _numberFormatSummaryBuilder = numberFormatSummaryBuilder;
    }

    /// <summary>
    /// The resource provider is not consulted. The node is built from the member and its lazily
    /// joined summary sequence.
    /// </summary>
    protected override IResourceNode Build(PelvazoCalculatedMember item, ISummaryResourceProvider resourceProvider) => _resourceNodeFactory.Create(item, ResourceSummary(item));

    private IEnumerable<ISummaryNode> ResourceSummary(PelvazoCalculatedMember item)
    {
        var coreSummaries = _propertiesBuilder.Build(item.Properties);
        // Connection info is built only when the member has a connection. Otherwise an empty
        // sequence stands in, so the property rows and the category still follow.
        var connectionSummaries = item.Connection.Maybe(_connectionInfoBuilder.Build).Or(Enumerable.Empty<ISummaryNode>);
        return coreSummaries.Concat(connectionSummaries).Concat(BuildSummary(item));
    }

    private IEnumerable<ISummaryNode> BuildSummary(PelvazoCalculatedMember calculatedMember)
    {
        // The category takes the calculated member's localized type name as its label. Its single
        // child is a table whose rows are the property rows yielded below, in yield order.
        yield return new CategoryNode(PelvazoCalculatedMember.CalculatedMemberLocalizedTypeName, new ISummaryNode[] { new TableNode(BuildCalculatedMemberSummary(calculatedMember)) });
    }

    private IEnumerable<PropertyRowNode> BuildCalculatedMemberSummary(PelvazoCalculatedMember calculatedMember)
    {
        var connection = calculatedMember.Connection;
        // A null cube definition here means no connection, and it suppresses the whole block of
        // cube-dependent rows further down.
        ICubeDefinition cubeDefinition = connection == null ? null : CubeDefinitionFactory.GetCubeDef(connection);
        // The member itself, as a local query part, is passed as context to every query-part
        // summary built below.
        var queryParts = QueryPart.GetInstance(calculatedMember, ResourceReferenceType.Local).ToEnumerable();

        // Number format rows come first, as many as the number format builder yields, possibly
        // none.
        foreach (var numberFormatRow in _numberFormatSummaryBuilder.BuildProperties(calculatedMember.NumberFormat))
        {
            yield return numberFormatRow;
        }

        // An empty display folder produces no row rather than a blank one.
        if (calculatedMember.DisplayFolder.IsNotEmpty())
        {
            yield return new PropertyRowNode(ControlText.Label_DisplayFolder, new ISummaryNode[] { new StringNode(calculatedMember.DisplayFolder.Value) });
        }

        // The stored order is cast to the preset enum. None hides the row, and any other value is
        // shown by its localized name.
        var calculationOrder = (PresetCalculationOrder)calculatedMember.CalculationOrder;
        if (calculationOrder != PresetCalculationOrder.None)
        {
            yield return new PropertyRowNode(ExpressionTemplateText.Label_CalculationOrder, new ISummaryNode[] { new ValueNode(calculationOrder.GetLocalized()) });
        }

        // Parent, measure group, drillthrough set and caption are summarized against the cube
        // definition. Without a connection these rows are omitted even when the member has values
        // for them.
        if (cubeDefinition != null)
        {
            if (calculatedMember.ParentSetComponent.HasValue)
            {
                yield return new PropertyRowNode(CalculatedMemberText.Label_Parent, _queryPartSummaryBuilder.Build(calculatedMember.ParentSetComponent.Value, cubeDefinition, queryParts, calculatedMember.Properties));
            }

            if (calculatedMember.MeasureGroup != null)
            {
                yield return new PropertyRowNode(CalculatedMemberText.Label_MeasureGroup, _queryPartSummaryBuilder.Build(calculatedMember.MeasureGroup, cubeDefinition, queryParts, calculatedMember.Properties));
            }

            // The drillthrough row appears only when the override set contains at least one set.
            if (calculatedMember.DrillthroughOverrideSet.Sets.Any())
            {
                yield return new PropertyRowNode(CalculatedMemberText.Label_DrillthroughOverrideSet, _queryPartSummaryBuilder.Build(calculatedMember.DrillthroughOverrideSet, cubeDefinition, queryParts, calculatedMember.Properties));
            }

            if (calculatedMember.Caption.HasValue)
            {
                yield return new PropertyRowNode(CalculatedMemberText.Label_Caption, _queryPartSummaryBuilder.Build(calculatedMember.Caption.Value, cubeDefinition, queryParts, calculatedMember.Properties));
            }
        }

        // The formula and review rows are yielded last, whether or not a connection exists. The
        // review flag displays PromptOnImport.
        yield return new PropertyRowNode(CalculatedMemberText.Label_Formula, new ISummaryNode[] { _formulaSummaryBuilder.Build(calculatedMember) });
        yield return new PropertyRowNode(CalculatedMemberText.Label_MarkedForReview, new ISummaryNode[] { new BooleanNode(calculatedMember.PromptOnImport) });
    }

    private readonly IResourcePropertiesSummaryBuilder _propertiesBuilder;
    private readonly ICubeConnectionInfoSummaryBuilder _connectionInfoBuilder;
    private readonly IRootQueryPartSummaryBuilder _queryPartSummaryBuilder;
    private readonly IPelvazoCalculatedMemberFormulaSummaryBuilder _formulaSummaryBuilder;
    private readonly IResourceNodeFactory _resourceNodeFactory;
    private readonly INumberFormatSummaryBuilder _numberFormatSummaryBuilder;
}
