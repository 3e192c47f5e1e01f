/*
 * Carries one pipeline's state and a summary resource provider, and answers per-column questions
 * for summary rendering. Lookup and calculation settings are taken from every step once, when the
 * record is built, and each column query scans those lists in step order, keeping the first
 * non-null settings. Pipeline, data source and relationship references are resolved on demand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core.Models.Summaries;

namespace ObmeDor.UI.Models.Pipeline;

public record PipelineSummaryContext(
    Guid PipelineResourceId,
    IPipelineState Pipeline,
    bool IsWarehouseAndCube,
    ISummaryResourceProvider ResourceProvider)
{
    /// <summary>
    /// Initialised from the positional Pipeline at construction; a copy made with a with-expression
    /// keeps these lists even when Pipeline is replaced.
    /// </summary>
    private IReadOnlyList<LookupTransformSettings> LookupSettings { get; } =
        Pipeline.Steps.Select(s => s.LookupTransformSettings).ToList();

    private IReadOnlyList<CalculationTransformSettings> CalculationSettings { get; } =
        Pipeline.Steps.Select(s => s.CalculationTransformSettings).ToList();

    public ICommonOutputStepTemplateReferenceHydrater ReferenceHydrater { get; } =
        new PipelineSummaryCommonOutputStepTemplateReferenceHydrater(ResourceProvider);

    /// <summary>
    /// The as cast gives null when the provider returns null or a resource of another type.
    /// </summary>
    public IPipelineResource ResolveReference(IPipelineReferenceState reference) =>
        ResourceProvider.GetResource(reference.ResourceId) as IPipelineResource;

    public IDataSourceResource ResolveReference(IDataSourceReferenceState reference) =>
        ResourceProvider.GetResource(reference.ResourceId) as IDataSourceResource;

    public IRelationshipState ResolveRelationshipReference(
        IRelationshipReferenceState relationshipReference,
        IRelationshipStateProvider relationshipStateProvider)
    {
        // Two pipeline references count as the same when their resource ids match; nothing else is
        // compared.
        bool IsTheSamePipeline(IPipelineReferenceState a, IPipelineReferenceState b)
        {
            return a.ResourceId == b.ResourceId;
        }

        return RelationshipReferenceResolver.ResolveRelationshipReference(relationshipReference,
            relationshipStateProvider, IsTheSamePipeline);
    }

    public IColumnAnalytics GetColumnSettings(ColumnId columnId) => Pipeline.Analytics[columnId];

    public string GetColumnDescription(ColumnId columnId) => Pipeline.ColumnDescriptions.GetMasterTranslation(columnId);

    public string GetFriendlyName(ColumnId columnId)
    {
        // Lookup is checked first, so a column with settings in both a lookup step and a
        // calculation step gets the lookup tab text.
        if (ColumnIsLookup(columnId)) return ColumnText.Tab_Lookup;
        if (ColumnIsCalculation(columnId)) return ColumnText.Tab_Calculation;
        return null;
    }

    public ILookupSettings GetLookupSettings(ColumnId columnId) =>
        LookupSettings.Select(s => s.GetColumnSettings(columnId)).FirstOrDefault(s => s != null);

    public ICalculationSettings GetCalculationSettings(ColumnId columnId) =>
        CalculationSettings.Select(s => s.GetColumnSettings(columnId)).FirstOrDefault(s => s != null);

    private bool ColumnIsLookup(ColumnId columnId) => GetLookupSettings(columnId) != null;
    private bool ColumnIsCalculation(ColumnId columnId) => GetCalculationSettings(columnId) != null;

    public bool IsPrimaryKeyColumn(ColumnId columnId) =>
        Pipeline.Analytics.PrimaryKeyColumnId == columnId;

    /// <summary>
    /// For a warehouse-and-cube pipeline this is true for every column; otherwise only for the
    /// primary key column.
    /// </summary>
    public bool HasCubeOrIsPrimaryKey(ColumnId columnId) =>
        IsWarehouseAndCube || IsPrimaryKeyColumn(columnId);
}
