using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources.SerializationModels;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Indexes;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Picklists;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Resources.SerializationModels;
using Pelvazo.Text;
using Pelvazo.Utilities;
using PipelineResource = ObmeDor.UI.Resources.PipelineResource;
using SerializationModels = ObmeDor.UI.Resources.SerializationModels;
using SerializationMeasureAnalytics = ObmeDor.UI.Resources.SerializationModels.MeasureAnalytics;
using MeasureAnalytics = ObmeDor.Core.Analytics.MeasureAnalytics;
using AttributeAnalytics = ObmeDor.Core.Analytics.AttributeAnalytics;
using PipelineIndex = ObmeDor.UI.Resources.SerializationModels.PipelineIndex;
using CommonOutputStepTemplateReferenceHydrater = ObmeDor.UI.Copilot.PipelineSummary.CommonOutputStepTemplateReferenceHydrater;

namespace ObmeDor.UI.Serialization.Converters;

/// <summary>
/// Registered as one shared instance, exposed under both converter interfaces, so domain-to-stored
/// and stored-to-domain lookups resolve to the same object.
/// </summary>
[SingleInstance(
    As = [
        typeof(IDomainResourceConverter<PipelineResource>),
        typeof(ISerializationResourceConverter<SerializationModels.PipelineResource>)
        ])]
public class PipelineResourceConverter : IDomainResourceConverter<PipelineResource>, ISerializationResourceConverter<SerializationModels.PipelineResource>
{
    /// <summary>
    /// Set once by the constructor; only ToSerialized uses it, to get the final step's output
    /// schema.
    /// </summary>
    private IStepSchemaBuilder stepSchemaBuilder;

    public PipelineResourceConverter(IStepSchemaBuilder stepSchemaBuilder)
    {
        this.stepSchemaBuilder = stepSchemaBuilder;
    }

    /// <summary>
    /// Flattens a domain pipeline into the stored model; ToPipelineState reverses each mapping made
    /// here.
    /// </summary>
    public GarmeFen.Core.Resources.SerializationModels.Resource ToSerialized(PipelineResource pipeline)
    {
        var p = pipeline.Data;
        // Last() throws on a pipeline with no steps. The schema of the final step decides which
        // columns' analytics get written, so analytics on columns the last step no longer outputs
        // are dropped silently.
        var output = stepSchemaBuilder.GetSchema(p.Steps.Last(), new CommonOutputStepTemplateReferenceHydrater());
        var semanticLayer = p.Analytics;
        return new SerializationModels.PipelineResource()
        {
            ResourceId                    = pipeline.Id,
            Name                          = pipeline.Name.DefaultCultureValue,
            NameTranslations              = TranslationsConverter.ToTranslations(pipeline.Name),
            Description                   = pipeline.Description.DefaultCultureValue,
            DescriptionTranslations       = TranslationsConverter.ToTranslations(pipeline.Description),
            DomainObjectId                = p.Id,
            CustomDatabaseName            = p.Name.ShouldUseDisplayForDatabase ? null : p.Name.Database,
            CreatePipelineAs              = p.MaterializationMode,
            PrimaryKeyColumn              = semanticLayer.PrimaryKeyColumnReference?.ColumnId,
            AdditionalWarehouseKeys       = p.AdditionalWarehouseKeys.Select(static k => k.ColumnId).NotNull().ToArray(),
            SemanticLayer                 = ToSemanticLayerDesign(semanticLayer, output, p),
            ErrorMode                     = p.ErrorConfiguration.ErrorMode,
            ForReporting                  = p.ForReporting,
            EnforceKeyUniqueness          = p.EnforceUniqueness,
            SynchronizeDeletes            = p.SynchronizeDeletes,
            DisableWarehouseIncrementalLoad
                                          = !p.PerformWarehouseIncrementalLoad,
            IsPicklist                    = p.PicklistConfiguration.Enabled,
            Picklist = new PicklistOptions
            {
                AutomaticRefresh = p.PicklistConfiguration.AutomaticMemberRefresh,
                CaptionColumn = p.PicklistConfiguration.CaptionColumn?.ColumnId
            },
            Hierarchies                   = semanticLayer.DimensionHierarchies.Select(ConvertToSerializedHierarchy).ToArray(),
            Indexes                       = p.UserIndexes.Select(ConvertToSerializedPipelineIndex).ToArray(),
            ProcessScriptDependencies
                                          = p.ProcessScriptDependencies.Select(static s => ResourceReferenceConverter.ToSerializedReference<ProcessScriptId>(s)).ToArray(),
        };
    }

    /// <summary>
    /// The name and description are built once and passed down, because the pipeline name is also
    /// the fallback source for the count measure's name.
    /// </summary>
    public GarmeFen.Core.Resources.Resource ToDomain(SerializationModels.PipelineResource pipeline)
    {
        var name        = TranslationsConverter.ToLocalizableString(pipeline.Name, pipeline.NameTranslations);
        var description = TranslationsConverter.ToLocalizableString(pipeline.Description, pipeline.DescriptionTranslations);
        return new PipelineResource
        {
            Id          = pipeline.ResourceId,
            Name        = name,
            Description = description,
            Data        = ToPipelineState(pipeline, name, description)
        };
    }

    /// <summary>
    /// Builds the full domain state from the stored model; every column reference created here
    /// comes from columnLookup, so two places naming the same id share one reference object.
    /// </summary>
    private static IPipelineState ToPipelineState(SerializationModels.PipelineResource pipeline, LocalizableString name, LocalizableString description)
    {
        // The stored form keeps only column ids, so every column it refers to comes back as a
        // reference by id alone.
        var columnLookup   = pipeline.SemanticLayer.Attributes.Values
            .SelectMany(a => new[] { a.NameColumn, a.OrderByAttribute, a.PropertyOf }.Concat(a.AdditionalKeys).Concat(a.LinkFormatAttributes.Values))
            .Concat(pipeline.Indexes.SelectMany(i => i.Columns))
            .Concat(pipeline.AdditionalWarehouseKeys)
            .Concat(new[] { pipeline.PrimaryKeyColumn, pipeline.Picklist.CaptionColumn })
            .NotNull()
            .Distinct()
            .ToDictionary(id => id, id => (ILocalColumnReference)new LocalColumnReference(id, null, null));
        
        // A column id may be a key in both the measure and the attribute dictionaries; allColumns
        // merges them so each id gets exactly one caption, one description and one ColumnAnalytics
        // entry.
        var measures   = pipeline.SemanticLayer.Measures;
        var attributes = pipeline.SemanticLayer.Attributes;
        var allColumns = measures.Keys.Concat(attributes.Keys).ToHashSet();

        // For captions and descriptions, a measure entry wins over an attribute entry for the same
        // id; attributes[id] is read only when no measure exists, and every id in allColumns is in
        // one of the two dictionaries. The indexer lookups into columnLookup find their keys,
        // because the ids for warehouse keys, index columns, the primary key and the picklist
        // caption column were all gathered into it.
        return new PipelineState
        (
            id:                              pipeline.DomainObjectId,
            name:                            new PipelineName(name, pipeline.CustomDatabaseName, pipeline.CustomDatabaseName is null),
            loader:                          new FromDataEntryLoaderState(),
            pipelineAnalytics:               ToPipelineAnalytics(pipeline.SemanticLayer, pipeline.Hierarchies, name, pipeline.PrimaryKeyColumn, allColumns, columnLookup),
            columnCaptions:                  new ColumnTranslations(allColumns.ToDictionary(id => id, id => ((IDictionary<ColumnId, SerializationMeasureAnalytics>)measures).Get(id) is { } measure ? TranslationsConverter.ToLocalizableString(measure.Caption, measure.CaptionTranslations) : TranslationsConverter.ToLocalizableString(attributes[id].Caption, attributes[id].CaptionTranslations))),
            columnDescriptions:              new ColumnTranslations(allColumns.ToDictionary(id => id, id => ((IDictionary<ColumnId, SerializationMeasureAnalytics>)measures).Get(id) is { } measure ? TranslationsConverter.ToLocalizableString(measure.Description, measure.DescriptionTranslations) : TranslationsConverter.ToLocalizableString(attributes[id].Description, attributes[id].DescriptionTranslations))),
            description:                     description,
            additionalWarehouseKeys:         pipeline.AdditionalWarehouseKeys.Select(i => columnLookup[i]).ToArray(),
            processScripts:                  pipeline.ProcessScriptDependencies
                                                  .Select(ResourceReferenceConverter.ToDomainReferenceState)
                                                  .ToArray(),
            cubeRelationshipsState:          new CubeRelationshipsState(),
            flexibleRelationshipsState:      new FlexibleRelationshipsState(),
            manyToManyRelationshipsState:    new ManyToManyRelationshipsState(),
            referenceRelationshipsState:     new ReferenceRelationshipsState(),
            userIndexes:                     pipeline.Indexes.Select(i => ToPipelineIndex(i, columnLookup)),
            materializationMode:             pipeline.CreatePipelineAs,
            errorConfiguration:              new PipelineErrorConfiguration
                                             {
                                                 ErrorMode = pipeline.ErrorMode
                                             },
            synchronizeDeletes:              new SynchronizeDeletes(pipeline.SynchronizeDeletes),
            enforceUniqueness:               new EnforceUniqueness(pipeline.EnforceKeyUniqueness),
            performWarehouseIncrementalLoad: new PerformWarehouseIncrementalLoad(!pipeline.DisableWarehouseIncrementalLoad),
            forReporting:                    new ForReporting(pipeline.ForReporting),
            picklistConfiguration:           new PicklistConfiguration(pipeline.IsPicklist,
                                                pipeline.Picklist.AutomaticRefresh,
                                                pipeline.Picklist.CaptionColumn.Safe(id => columnLookup[id])));
    }

    /// <summary>
    /// Puts the per-column measure and attribute settings together into one ColumnAnalytics per id
    /// in semanticLayerColumns. For an id with only one side, the other side is a
    /// default-constructed analytics object, while each converted side is built with its enabled
    /// flag set to true.
    /// </summary>
    private static PipelineAnalytics ToPipelineAnalytics
    (
        SemanticLayerDesign                    semanticLayer,
        IReadOnlyList<Hierarchy>               hierarchies,
        LocalizableString                      pipelineName,
        ColumnId                               primaryKey,
        HashSet<ColumnId>                      semanticLayerColumns,
        IReadOnlyDictionary<ColumnId, ILocalColumnReference> columnLookup
    )
    {
        // ToMeasureAnalytics here is the static single-argument overload near the end of the
        // class; ToAttributeAnalytics on the next line resolves to the local function declared
        // below, which captures columnLookup.
        var measureAnalytics   = semanticLayer.Measures.ToDictionary(kvp => kvp.Key, kvp => ToMeasureAnalytics(kvp.Value));
        var attributeAnalytics = semanticLayer.Attributes.ToDictionary(kvp => kvp.Key, kvp => ToAttributeAnalytics(kvp.Value));
        return new PipelineAnalytics
        (
            dimensionAnalytics:  ToDimensionAnalytics(semanticLayer, hierarchies),
            measureGroupAnalytics: ToMeasureGroupAnalytics(semanticLayer, pipelineName),
            columnAnalytics:       semanticLayerColumns.ToDictionary
            (
                id => id,
                id => (IColumnAnalytics)new ColumnAnalytics(attributeAnalytics.Get(id) ?? new AttributeAnalytics(), measureAnalytics.Get(id) ?? new MeasureAnalytics())
            ),
            primaryKeyReference:   primaryKey.Safe(id => columnLookup[id]),
            tabularAnalytics:      semanticLayer.TabularDaxMeasures
                                                .Select(kvp => ToTabularDaxMeasureAnalytics(kvp.Key, kvp.Value))
                                                .ToDictionary(m => m.Id)
        );

        // Turns one stored attribute into domain analytics marked enabled. Absent name, order-by
        // and property-of columns become NullLocalColumnReference instead of null, and the stored
        // link template string is wrapped as a ParameterName.
        AttributeAnalytics ToAttributeAnalytics(SerializationModels.AttributeAnalytics attribute)
            => new
            (
                true,
                attribute.NameColumn.Safe(id => columnLookup[id]) ?? new NullLocalColumnReference(),
                attribute.DisplayType,
                attribute.ReportingType,
                attribute.OrderBy,
                attribute.OrderByAttribute.Safe(id => columnLookup[id]) ?? new NullLocalColumnReference(),
                attribute.AdditionalKeys.Select(k => columnLookup[k]),
                attribute.PropertyOf.Safe(id => columnLookup[id]) ?? new NullLocalColumnReference(),
                attribute.LinkTemplate.Safe(static s => new ParameterName(s)),
                attribute.CustomLinkTemplate,
                attribute.LinkFormatAttributes.Select(kvp => (kvp.Key, columnLookup[kvp.Value]))
            );
    }

    /// <summary>
    /// IsStandalone in the stored model maps to LiteMode in the domain; ToSemanticLayerDesign maps
    /// it back the same way.
    /// </summary>
    private static DimensionAnalytics ToDimensionAnalytics(SemanticLayerDesign analytics, IReadOnlyList<Hierarchy> hierarchies)
        => new
        (
            enabled:          analytics.IsDimension, 
            dimensionType:    analytics.Dimension.DimensionType,
            hierarchies:      hierarchies.Select(ToHierarchyAnalytics),
            liteMode:        analytics.Dimension.IsStandalone
        );

    /// <summary>
    /// Only attribute ids are stored for levels, so each load gives every level a fresh Guid; level
    /// ids therefore differ between two loads of the same stored pipeline.
    /// </summary>
    private static HierarchyAnalytics ToHierarchyAnalytics(Hierarchy hierarchy)
        => new(hierarchy.Id,
            TranslationsConverter.ToLocalizableString(hierarchy.Name, hierarchy.NameTranslations),
            TranslationsConverter.ToLocalizableString(hierarchy.Description, hierarchy.DescriptionTranslations),
            hierarchy.Enabled,
            hierarchy.Levels.Select(level => new HierarchyLevel(Guid.NewGuid(), level)),
            hierarchy.ForceNatural);

    /// <summary>
    /// When HasCountMeasure is false, the stored count measure name is ignored and a default is
    /// built from the pipeline's default-culture name with no translations: a pipeline named
    /// "Sales" gets "Sales Count".
    /// </summary>
    private static MeasureGroupAnalytics ToMeasureGroupAnalytics(SemanticLayerDesign analytics, LocalizableString pipelineName)
        => new
        (
            analytics.IsMeasureGroup,
            analytics.MeasureGroup.HasCountMeasure,
            analytics.MeasureGroup.HasCountMeasure ? TranslationsConverter.ToLocalizableString(analytics.MeasureGroup.CountMeasure.Name, analytics.MeasureGroup.CountMeasure.NameTranslations) : new LocalizableString(pipelineName.DefaultCultureValue + " Count")
        );

    /// <summary>
    /// The stored Disabled flag is negated to produce the domain's enabled flag.
    /// </summary>
    private static ITabularDaxMeasureAnalytics ToTabularDaxMeasureAnalytics(DaxMeasureId measureId, TabularDaxMeasureOptions daxMeasure)
        => new TabularDaxMeasureAnalytics(measureId, daxMeasure.Name, daxMeasure.Expression, daxMeasure.FormatString, !daxMeasure.Disabled);

    /// <summary>
    /// Builds the stored semantic layer. A column's measure or attribute settings are written only
    /// when that side is enabled and the output schema has the column. Sorted dictionaries give a
    /// fixed key order in the stored form. The count measure name is written even when the count
    /// measure is off.
    /// </summary>
    internal static SemanticLayerDesign ToSemanticLayerDesign(IPipelineAnalytics pipelineAnalytics, IPipelineTableSchema output, IPipelineState pipelineState)
        => new()
        {
            IsDimension = pipelineAnalytics.DimensionAnalytics.Enabled,
            Dimension =
                new DimensionOptions
                {
                    IsStandalone = pipelineAnalytics.DimensionAnalytics.LiteMode,
                    DimensionType = pipelineAnalytics.DimensionAnalytics.DimensionType
                },
            IsMeasureGroup = pipelineAnalytics.MeasureGroupEnabled,
            MeasureGroup = 
                new MeasureGroupOptions
                {
                    HasCountMeasure = pipelineAnalytics.CountMeasureEnabled,
                    CountMeasure = 
                       new CountMeasureOptions
                       {
                           Name = pipelineAnalytics.CountMeasureName.DefaultCultureValue,
                           NameTranslations = TranslationsConverter.ToTranslations(pipelineAnalytics.CountMeasureName)
                       }
                },
            TabularDaxMeasures = pipelineAnalytics.TabularAnalytics.Values.ToSortedDictionary(dm => dm.Id, ToTabularDaxMeasureOptions),
            Measures = pipelineAnalytics.ColumnAnalytics.Where(kvp => kvp.Value.MeasureAnalytics.Enabled && output[kvp.Key] is not null)
                                        .ToSortedDictionary(static kvp => kvp.Key,
                                            kvp => ToMeasureAnalytics(kvp.Value,
                                                pipelineState.ColumnCaptions.Get(kvp.Key),
                                                pipelineState.ColumnDescriptions.Get(kvp.Key))),
            Attributes = pipelineAnalytics.ColumnAnalytics.Where(kvp => kvp.Value.AttributeAnalytics.Enabled && output[kvp.Key] is not null)
                                          .ToSortedDictionary(static kvp => kvp.Key,
                                              kvp => ToAttributeAnalytics(kvp.Value, 
                                                  pipelineState.ColumnCaptions.Get(kvp.Key),
                                                  pipelineState.ColumnDescriptions.Get(kvp.Key)))
        };

    /// <summary>
    /// Inverse of ToTabularDaxMeasureAnalytics: the enabled flag is stored negated as Disabled.
    /// </summary>
    internal static TabularDaxMeasureOptions ToTabularDaxMeasureOptions(ITabularDaxMeasureAnalytics daxMeasure) 
        => new()
        {
            Disabled        = !daxMeasure.Enabled,
            Name            = daxMeasure.MeasureName,
            Expression      = daxMeasure.Expression,
            FormatString    = daxMeasure.FormatString
        };

    /// <summary>
    /// A null format string or tabular name is stored as an empty string; the single-argument
    /// ToMeasureAnalytics turns empty back into null on load, so null and "" both come back as
    /// null.
    /// </summary>
    internal static SerializationMeasureAnalytics ToMeasureAnalytics(IColumnAnalytics column, LocalizableString caption, LocalizableString description)
        => new()
        {
            Caption              = caption.DefaultCultureValue,
            CaptionTranslations  = TranslationsConverter.ToTranslations(caption),
            Description          = description.DefaultCultureValue,
            DescriptionTranslations
                                 = TranslationsConverter.ToTranslations(description),
            Aggregation          = column.MeasureAnalytics.AggregationType,
            FormatString         = column.MeasureAnalytics.FormatString ?? string.Empty,
            IsHidden             = column.MeasureAnalytics.IsHidden,
            TabularName          = column.MeasureAnalytics.Name ?? string.Empty,
        };

    /// <summary>
    /// Optional column references are stored as their ids and become null when absent. Link format
    /// entries and additional keys whose reference has no column id are dropped, which is why a
    /// NullLocalColumnReference written on load does not come back as an entry.
    /// </summary>
    internal static SerializationModels.AttributeAnalytics ToAttributeAnalytics(IColumnAnalytics column, LocalizableString caption, LocalizableString description)
        => new()
        {
            Caption                 = caption.DefaultCultureValue,
            CaptionTranslations     = TranslationsConverter.ToTranslations(caption),
            Description             = description.DefaultCultureValue,
            DescriptionTranslations = TranslationsConverter.ToTranslations(description),

            DisplayType             = column.AttributeAnalytics.AttributeDisplayType,

            NameColumn              = column.AttributeAnalytics.NameColumn?.ColumnId,

            OrderBy                 = column.AttributeAnalytics.OrderBy,
            OrderByAttribute        = column.AttributeAnalytics.OrderByAttribute?.ColumnId,

            PropertyOf              = column.AttributeAnalytics.PropertyOf?.ColumnId,

            ReportingType           = column.AttributeAnalytics.ReportingType,

            LinkTemplate            = column.AttributeAnalytics.LinkTemplate?.Value,

            CustomLinkTemplate      = column.AttributeAnalytics.CustomLinkTemplate,
            LinkFormatAttributes    =
                column.AttributeAnalytics.LinkFormatAttributes.Where(kvp => kvp.Value.ColumnId is not null).ToDictionary(kvp => kvp.Key, kvp => kvp.Value.ColumnId),
            AdditionalKeys          =
                column.AttributeAnalytics.AdditionalKeyColumns.Select(c => c.ColumnId).NotNull().ToArray()
        };


    /// <summary>
    /// Levels are stored as attribute ids only; the domain level ids are not kept.
    /// </summary>
    internal static Hierarchy ConvertToSerializedHierarchy(IHierarchyAnalytics hierarchy)
        => new()
        {
            Id                      = hierarchy.Id,
            Name                    = hierarchy.Name.DefaultCultureValue,
            NameTranslations        = TranslationsConverter.ToTranslations(hierarchy.Name),
            Description             = hierarchy.Description.DefaultCultureValue,
            DescriptionTranslations = TranslationsConverter.ToTranslations(hierarchy.Description),
            Enabled                 = hierarchy.Enabled,
            ForceNatural            = hierarchy.ForceNatural,
            Levels                  = hierarchy.Levels.Select(l => l.AttributeId).ToArray(),
        };

    /// <summary>
    /// Each index column is stored as its column id alone; the index column's own id is not
    /// written.
    /// </summary>
    internal static PipelineIndex ConvertToSerializedPipelineIndex(IUserPipelineIndex index)
        => new()
        {
            Id          = index.Id,
            Name        = index.Name,
            Description = index.Description,
            Enabled     = index.Enabled,
            IsUnique    = index.IsUnique,
            Type        = index.IndexType,
            Columns     = index.Columns.Select(c => c.Column.ColumnId).ToArray()
        };

    /// <summary>
    /// Index columns are resolved through the shared lookup, and each gets a new
    /// PipelineIndexColumnId, since the stored form holds no such ids.
    /// </summary>
    internal static UserPipelineIndex ToPipelineIndex(PipelineIndex index, IReadOnlyDictionary<ColumnId, ILocalColumnReference> columnLookup)
        => new
        (
            index.Id,
            index.Name,
            index.Description,
            index.Enabled,
            index.IsUnique,
            index.Columns.Select(c => new PipelineIndexColumn(PipelineIndexColumnId.New(), columnLookup[c])),
            index.Type
        );

    /// <summary>
    /// Marks the measure enabled, and turns the empty strings written by the three-argument
    /// ToMeasureAnalytics back into null.
    /// </summary>
    internal static MeasureAnalytics ToMeasureAnalytics(SerializationModels.MeasureAnalytics measure)
        => new
        (
            true,
            measure.Aggregation,
            measure.FormatString.NullIfEmpty(),
            measure.IsHidden,
            measure.TabularName.NullIfEmpty()
        );
}
