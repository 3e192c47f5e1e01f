/*
 * Imports a lookup described by a data source into a pipeline loaded from a data source table. A
 * domain relationship is built from the source relationship, and the import stops unless that
 * relationship touches one of the given columns. Otherwise the relationship is imported, lookup
 * settings are made from the related pipeline's column and a generated target name, and the lookup
 * is added to the first step only when no step already holds equivalent settings. For name-column
 * targets, the value columns' attribute analytics are pointed at the new output column, and that
 * output column's analytics are switched off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Profiling;
using ObmeDor.DataSource.Schema;
using Pelvazo.Primitives;
using Pelvazo.Text;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

internal class SourceLookupImporter : ISourceLookupImporter
{
    private readonly IReadOnlyModel model;
    private readonly IRelationshipImporter relationshipImporter;
    private readonly ISourceToDetectedRelationshipCreator sourceToDetectedRelationshipCreator;
    private readonly IAddLookupUpdater addLookupUpdater;
    private readonly ILookupSettingsFactory lookupSettingsFactory;
    private readonly IDetectedToDomainRelationshipCreator detectedToDomainRelationshipCreator;
    private readonly ILookupSettingsComparer lookupSettingsComparer;
    private readonly IRelationshipHydrater relationshipHydrater;
    private readonly ILookupSettingsHydrater lookupSettingsHydrater;
    private readonly IPipelineReferenceFactory pipelineReferenceFactory;
    private readonly IDatabaseObjectNameGenerator databaseObjectNameGenerator;

    public SourceLookupImporter(
        IReadOnlyModel model,
        IRelationshipImporter relationshipImporter,
        ISourceToDetectedRelationshipCreator sourceToDetectedRelationshipCreator,
        IAddLookupUpdater addLookupUpdater,
        ILookupSettingsFactory lookupSettingsFactory,
        IDetectedToDomainRelationshipCreator detectedToDomainRelationshipCreator,
        ILookupSettingsComparer lookupSettingsComparer,
        IRelationshipHydrater relationshipHydrater,
        ILookupSettingsHydrater lookupSettingsHydrater,
        IPipelineReferenceFactory pipelineReferenceFactory,
        IDatabaseObjectNameGenerator databaseObjectNameGenerator)
    {
        this.model = model;
        this.relationshipImporter = relationshipImporter;
        this.sourceToDetectedRelationshipCreator = sourceToDetectedRelationshipCreator;
        this.addLookupUpdater = addLookupUpdater;
        this.lookupSettingsFactory = lookupSettingsFactory;
        this.detectedToDomainRelationshipCreator = detectedToDomainRelationshipCreator;
        this.lookupSettingsComparer = lookupSettingsComparer;
        this.relationshipHydrater = relationshipHydrater;
        this.lookupSettingsHydrater = lookupSettingsHydrater;
        this.pipelineReferenceFactory = pipelineReferenceFactory;
        this.databaseObjectNameGenerator = databaseObjectNameGenerator;
    }

    public async Task ImportIfRelatedToColumns(IPipeline<IFromDataSourceTableLoader> pipeline, IReadOnlyList<ColumnId> columnIds, SourceLookup sourceLookup, CancellationToken cancellationToken)
    {
        // Returns without changes when no relationship is created or it uses none of columnIds. An
        // empty columnIds list therefore always returns early.
        var relationship = await CreateRelationship(pipeline, sourceLookup.Relationship, cancellationToken).ConfigureAwait(false);

        if (relationship == null || !RelationshipUsesColumns(pipeline, relationship, columnIds))
        {
            return;
        }

        var importedRelationship = relationshipImporter.Import(pipeline, relationship);
        // HACK: Here, we would ideally retrieve an existing `ILookupSettings` by searching for an equivalent.
        // But ILookupSettings relies on holding a direct reference to the underlying relationship object.
        // We will retrieve the underlying relationship equivalent and provide that so that it matches.
        CreateAndImportLookup(pipeline, sourceLookup, importedRelationship);
    }

    private void CreateAndImportLookup(IPipeline<IFromDataSourceTableLoader> pipeline, SourceLookup sourceLookup,
        IRelationshipState relationship)
    {
        // The relationship is hydrated with this pipeline judged as the parent, and its
        // primary-key side is resolved to a pipeline. A null result ends the import.
        var relatedPipeline = relationshipHydrater
            .Hydrate(relationship, new IsParentPipelineJudge(pipeline.Id), pipelineReferenceFactory).ResolvePrimaryKey();

        if (relatedPipeline == null)
        {
            return; 
        }

        // The lookup column must exist in the related pipeline; otherwise nothing is added.
        var column = FindColumnBySourceName(relatedPipeline, sourceLookup.SourceColumnName);

        if (column == null)
        {
            return;
        }

        // The visitor yields null only for a name-column target whose value columns cannot all be
        // found in this pipeline.
        var lookupTarget = sourceLookup.TargetColumn.Accept(new LookupTargetFactory(pipeline, databaseObjectNameGenerator));
        if (lookupTarget == null)
        {
            return;
        }

        // The switch decides whether only the display name or the full database object name is
        // passed as the lookup's name.
        var settings = ModellerCoreSwitch.PreferDisplayNames.Enabled
            ? lookupSettingsFactory.Create(relationship, column, lookupTarget.Name.Display)
            : lookupSettingsFactory.Create(relationship, column, lookupTarget.Name);

        // Equivalent settings in any step block the import, so running the import twice does not
        // add a duplicate lookup.
        if (SettingsDoesNotExist(pipeline, settings))
        {
            ImportLookup(pipeline, settings, lookupTarget.ValueColumns);
        }
    }

    private void ImportLookup(IPipeline<IFromDataSourceTableLoader> pipeline, ILookupSettings settings,
        IReadOnlyList<IColumn> valueColumns)
    {
        // The lookup is always added to the first step.
        addLookupUpdater.AddLookup(pipeline, pipeline.Steps.First().Id, settings);

        // Only name-column targets carry value columns; plain targets give an empty list and skip
        // analytics.
        if (valueColumns.Any())
        {
            UpdateValueColumnAnalytics(pipeline, valueColumns, settings);
        }
    }

    private static void UpdateValueColumnAnalytics(IPipeline<IFromDataSourceTableLoader> pipeline, IEnumerable<IColumn> valueColumns, ILookupSettings settings)
    {
        foreach (var valueColumn in valueColumns)
        {
           // Each value column's attribute analytics take the lookup output column, with its
           // display and database names, as their name column.
           pipeline.Analytics[valueColumn.Id].AttributeAnalytics.NameColumn =
                new LocalColumnReference(settings.OutputColumnId, settings.Name.Display, settings.Name.Database);
        }

        // The output column is excluded from both attribute and measure analytics.
        pipeline.Analytics[settings.OutputColumnId].AttributeAnalytics.Enabled = false;
        pipeline.Analytics[settings.OutputColumnId].MeasureAnalytics.Enabled = false;
    }

    private async Task<IRelationshipState?> CreateRelationship(IPipeline<IFromDataSourceTableLoader> pipeline, SourceRelationship sourceRelationship, CancellationToken cancellationToken)
    {
        // The pipeline being imported is appended to the model's pipelines, so it is among those
        // searched whether or not the model already lists it.
        var detectedRelationship = await sourceToDetectedRelationshipCreator.CreateDetectedRelationship(
                pipeline.Loader.DataSource.Id,
                sourceRelationship,
                new FromDataSourcePipelineLookup(model.AllPipelines.Append(pipeline)),
                cancellationToken
            ).ConfigureAwait(false);

        return detectedRelationship.Safe(detectedToDomainRelationshipCreator.CreateRelationship);
    }

    private bool RelationshipUsesColumns(IPipeline<IFromDataSourceTableLoader> pipeline, IRelationshipState relationship, IEnumerable<ColumnId> columnIds)
    {
        // Collects the non-null ids of the relationship's local columns into a set. Example: local
        // columns {A, B} and columnIds [C, B] give true because B is shared.
        var relationshipColumnIds = relationshipHydrater.Hydrate(relationship, new IsParentPipelineJudge(pipeline.Id), pipelineReferenceFactory)
            .LocalColumns()
            .Select(c => c.ColumnId)
            .NotNull()
            .ToHashSet();

        return columnIds.Any(relationshipColumnIds.Contains);
    }

    private static IColumn? FindColumnBySourceName(IPipeline? pipeline, SourceColumnName sourceColumnName)
    {
        // The second check catches a null name despite the non-nullable type.
        if (pipeline == null || sourceColumnName == null!)
        {
            return null;
        }

        // The name is looked up as a database name in the loader's source schema, then mapped by
        // id to the pipeline's schema. A miss at either stage gives null.
        return pipeline.Loader.SourceSchema
            .GetColumnByName(new DatabaseName((string)sourceColumnName))
            .Safe(c => pipeline.Schema[c.Id]);
    }

    private bool SettingsDoesNotExist(IPipeline<IFromDataSourceTableLoader> pipeline, ILookupSettings settings)
    {
        // True when no existing lookup column settings exist at all. The new settings are hydrated
        // against this pipeline so that they can be compared with the settings already held by its
        // steps.
        return pipeline.Steps.SelectMany(s => s.LookupTransformSettings.ColumnSettings)
            .None(s => lookupSettingsComparer.AreEquivalent(s, lookupSettingsHydrater.Hydrate(settings, new InstanceRelationshipProviderReference(pipeline.State), new IsParentPipelineJudge(pipeline.Id), pipelineReferenceFactory)));
    }

    /// <summary>
    /// Turns a source lookup target into a database object name plus the value columns it
    /// describes.
    /// </summary>
    private class LookupTargetFactory : ISourceLookupTargetVisitor<LookupTarget>
    {
        private readonly IPipeline<IFromDataSourceTableLoader> pipeline;
        private readonly IDatabaseObjectNameGenerator databaseObjectNameGenerator;

        public LookupTargetFactory(IPipeline<IFromDataSourceTableLoader> pipeline, IDatabaseObjectNameGenerator databaseObjectNameGenerator)
        {
            this.pipeline = pipeline;
            this.databaseObjectNameGenerator = databaseObjectNameGenerator;
        }

        public LookupTarget Visit(SourceLookupTarget lookupTarget)
        {
            // Plain targets join their parts verbatim. For example, "Cust" and "omer" give
            // "Customer", and an empty caption becomes null.
            var targetName = string.Join(string.Empty, lookupTarget.NameParts.Select(p => p.Part));
            var targetCaption = string.Join(string.Empty, lookupTarget.CaptionParts.Select(p => p.Part)).NullIfEmpty();

            return CreateLookupTarget(targetName, targetCaption);
        }

        public LookupTarget? Visit(NameColumnSourceLookupTarget lookupTarget)
        {
            // Every value column name must resolve. An empty list or any unresolved name yields
            // null.
            var valueColumns = lookupTarget.ValueColumnNames
                .Select(c => FindColumnBySourceName(pipeline, c))
                .ToList();

            var firstValueColumn = valueColumns.FirstOrDefault();
            if (firstValueColumn == null || valueColumns.Any(c => c == null))
            {
                return null;
            }

            // Name parts are resolved against the first value column. For example, a fixed part
            // "Name of " followed by a caption part gives "Name of " plus that column's display
            // name.
            var targetName = CreateNameFromParts(lookupTarget.NameParts, firstValueColumn);
            // No caption is built when the first value column's name uses its display form for the
            // database.
            var targetCaption = firstValueColumn.Name.ShouldUseDisplayForDatabase ? null : CreateNameFromParts(lookupTarget.CaptionParts, firstValueColumn).NullIfEmpty();

            return CreateLookupTarget(targetName, targetCaption, valueColumns);
        }

        private static string CreateNameFromParts(IEnumerable<ISourceLookupTargetNamePart> nameParts, IColumn valueColumn)
        {
            var columnNamePartsResolver = new SourceLookupTargetNamePartsResolver(valueColumn);
            return string.Join(string.Empty, nameParts.Select(p => p.Accept(columnNamePartsResolver)));
        }

        private LookupTarget CreateLookupTarget(string targetName, string? targetCaption, IReadOnlyList<IColumn>? valueColumns = null)
        {
            return new LookupTarget(
                databaseObjectNameGenerator.GetDatabaseObjectName(targetName, targetCaption),
                valueColumns ?? Array.Empty<IColumn>()
            );
        }
    }

    /// <summary>
    /// Resolves each name part to fixed text, or to the looked-up column's display or database
    /// name.
    /// </summary>
    private class SourceLookupTargetNamePartsResolver : ISourceLookupTargetNamePartVisitor<string>
    {
        private readonly IColumn lookedUpColumn;

        public SourceLookupTargetNamePartsResolver(IColumn lookedUpColumn)
        {
            this.lookedUpColumn = lookedUpColumn;
        }

        public string Visit(FixedSourceLookupTargetNamePart fixedSourceLookupTargetNamePart)
            => fixedSourceLookupTargetNamePart.Part;

        public string Visit(CaptionSourceLookupTargetNamePart captionSourceLookupTargetNamePart)
            => (string)lookedUpColumn.Name.Display;

        public string Visit(NameSourceLookupTargetNamePart nameSourceLookupTargetNamePart)
            => (string)lookedUpColumn.Name.Database;
    }

    private record LookupTarget(IDatabaseObjectName Name, IReadOnlyList<IColumn> ValueColumns);
}
