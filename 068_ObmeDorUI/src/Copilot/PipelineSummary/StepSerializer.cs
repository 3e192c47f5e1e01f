/*
 * Converts pipeline step state from the domain model into Copilot step definitions, and applies
 * edited definitions back onto existing steps. SerializedStep dispatches on the step kind to a
 * builder for that kind. For definitions that carry transforms, it then adds the shared filter,
 * calculation, lookup, removed-column and missing-input sections. Initial pass-through steps also
 * need the pipeline's loader, whose kind decides how the source and staging schemas are obtained
 * through the injected transformers. ApplyStep goes the other way: it renames the step and
 * reconciles filter, unmapped columns, calculations, lookups and column mappings by column id,
 * rejecting edits it does not allow with InvalidToolUsageException.
 */
using ObmeDor.CubeModel;
namespace ObmeDor.UI.Copilot.PipelineSummary;

using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Copilot;
using Pelvazo.Collections.Trees;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.History;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;
using Pelvazo.Text;
using Pelvazo.Utilities;

/// <summary>
/// Registered as a single shared instance. Besides its five injected transformers the class holds
/// no state, and every other member is static or only reads those fields.
/// </summary>
[SingleInstance]
public class StepSerializer
{
    /// <summary>
    /// Produces the staging schema for table-backed data source loaders, from the generated source
    /// schema plus the loader.
    /// </summary>
    private readonly IFromDataSourceTableStagingSchemaTransformer fromDataSourceTableStagingSchemaTransformer;
    /// <summary>
    /// Same role as the table transformer, for loaders that read a data source through a query.
    /// </summary>
    private readonly IFromDataSourceQueryStagingSchemaTransformer fromDataSourceQueryStagingSchemaTransformer;
    /// <summary>
    /// Produces the staging schema for date settings loaders; unlike the data source transformers,
    /// it needs only the loader.
    /// </summary>
    private readonly IFromDateSettingsStagingSchemaTransformer fromDateSettingsStagingSchemaTransformer;
    /// <summary>
    /// Produces the staging schema for data entry loaders.
    /// </summary>
    private readonly IFromDataEntryStagingSchemaTransformer fromDataEntryStagingSchemaTransformer;
    /// <summary>
    /// Turns a data source loader's selected columns into the source schema that both
    /// FromDataSourceInitialStep overloads pass on to the staging transformers.
    /// </summary>
    private readonly IFromDataSourceLoaderInitialStreamTransform fromDataSourceLoaderInitialStreamTransform;

    /// <summary>
    /// The dependencies arrive through constructor injection. They are only used when serializing
    /// initial pass-through steps.
    /// </summary>
    public StepSerializer(
        IFromDataSourceTableStagingSchemaTransformer fromDataSourceTableStagingSchemaTransformer,
        IFromDataSourceQueryStagingSchemaTransformer fromDataSourceQueryStagingSchemaTransformer,
        IFromDateSettingsStagingSchemaTransformer fromDateSettingsStagingSchemaTransformer,
        IFromDataEntryStagingSchemaTransformer fromDataEntryStagingSchemaTransformer,
        IFromDataSourceLoaderInitialStreamTransform fromDataSourceLoaderInitialStreamTransform)
    {
        this.fromDataSourceTableStagingSchemaTransformer = fromDataSourceTableStagingSchemaTransformer;
        this.fromDataSourceQueryStagingSchemaTransformer = fromDataSourceQueryStagingSchemaTransformer;
        this.fromDateSettingsStagingSchemaTransformer = fromDateSettingsStagingSchemaTransformer;
        this.fromDataEntryStagingSchemaTransformer = fromDataEntryStagingSchemaTransformer;
        this.fromDataSourceLoaderInitialStreamTransform = fromDataSourceLoaderInitialStreamTransform;
    }

    /// <summary>
    /// Builds the Copilot definition for one step. The loader is consulted only for initial
    /// pass-through steps and the reference factory only for union steps. previousStepOutputSchema
    /// is what actually reaches this step, and it is used to report input columns that are no
    /// longer supplied.
    /// </summary>
    public CStepDefinition SerializedStep(IStepState step, ILoaderState loader, IPipelineTableSchema previousStepOutputSchema,
        IPipelineReferenceFactory pipelineReferenceFactory)
    {
        // The handlers are positional and follow the order of the step kinds in Match. The last
        // four kinds produce a definition carrying only Id and Name, with no kind-specific
        // settings.
        var stepDefinition = step.Match<CStepDefinition>(
            InitialMappingStep,
            initialPassthrough => InitialPassthroughStep(initialPassthrough, loader),
            MappingStep,
            SqlStep,
            union => UnionStep(union, pipelineReferenceFactory),
            AggregateStep,
            UnpivotStep,
            HistoryStep,
            _ => new CMappingStep { Id = new StepId(step.Id), Name = step.Name },
            _ => new CClassificationStep { Id = new StepId(step.Id), Name = step.Name },
            _ => new CExternalLookupStep { Id = new StepId(step.Id), Name = step.Name },
            _ => new CForecastingStep { Id = new StepId(step.Id), Name = step.Name }
        );

        // Definitions that do not derive from CStepWithTransforms have no transform sections, so
        // they are returned exactly as the builder made them.
        if (stepDefinition is not CStepWithTransforms transformStep)
        {
            return stepDefinition;
        }

        // The with expression copies the builder's result and fills in the transform sections
        // shared by all such steps. Kind-specific fields set by the builder are kept as they are.
        return transformStep with
        {
            Filter = StepFilterSerialization.Serialize(step.FilterSettings.RootClauseGroup),
            Calculations = step.CalculationTransformSettings.ColumnSettings.Select(SerializedCalculation).ToArray(),
            Lookups = step.LookupTransformSettings.ColumnSettings.Select(SerializedLookup).ToArray(),
            RemovedColumns = step.UnmapTransformSettings.UnmappedColumnIds.Select(c => c.Value).ToArray(),
            MissingInputColumns = SerializedMissingInputColumns(step, previousStepOutputSchema)
        };
    }

    /// <summary>
    /// Reports which Copilot type a step state should serialize to, without building it.
    /// CommonOutputStepState and MappingStepState both map to CMappingStep, and any unlisted state
    /// falls back to the CStepDefinition base type.
    /// </summary>
    public static Type ExpectedCopilotType(IStepState step) => step switch
    {
        AggregateStepState => typeof(CAggregateStep),
        ClassificationStepState => typeof(CClassificationStep),
        CommonOutputStepState => typeof(CMappingStep),
        HistoryStepState => typeof(CHistoryStep),
        InitialMappingStepState => typeof(CInitialMappingStep),
        InitialPassThroughStepState => typeof(CInitialPassThroughStep),
        MappingStepState => typeof(CMappingStep),
        RestStepState => typeof(CExternalLookupStep),
        SqlStepState => typeof(CSqlStep),
        UnionStepState => typeof(CUnionStep),
        UnpivotStepState => typeof(CUnpivotStep),
        _ => typeof(CStepDefinition),
    };

    /// <summary>
    /// Where the schemas come from depends on the loader kind. Both data source loaders generate
    /// the source schema from their selected columns. The date settings loader supplies its own
    /// SourceSchema. A data entry loader's schema is rebuilt from its column list. Pipeline and
    /// warehouse-query loaders throw InvalidOperationException.
    /// </summary>
    private CInitialPassThroughStep InitialPassthroughStep(InitialPassThroughStepState step, ILoaderState loader)
    {
        var id = new StepId(step.Id);
        var name = step.Name;

        return loader.Match(
            dataSourceTableLoader => FromDataSourceInitialStep(id, name, dataSourceTableLoader),
            dataSourceQueryLoader => FromDataSourceInitialStep(id, name, dataSourceQueryLoader),
            dateSettingsLoader => InitialStepWithStagingTable(
                id,
                name,
                dateSettingsLoader.SourceSchema,
                fromDateSettingsStagingSchemaTransformer.GetStagingSchema(dateSettingsLoader),
                dateSettingsLoader.OverrideSettings
            ),
            dataEntryLoader => InitialStepWithStagingTable(
                id,
                name,
                new PipelineTableSchema(dataEntryLoader.Columns
                    .Select(c => new Column(c.Id, new DisplayName(c.ColumnName), c.DataType))),
                fromDataEntryStagingSchemaTransformer.GetStagingSchema(dataEntryLoader),
                dataEntryLoader.OverrideSettings
            ),
            _ => throw new InvalidOperationException("Unexpected loader type: IFromPipelineLoaderState"),
            _ => throw new InvalidOperationException("Unexpected loader type: IFromWarehouseQueryLoaderState")
        );
    }

    /// <summary>
    /// Overload for table-backed loaders. The generated source schema is passed to the staging
    /// transformer as well, so the staging schema is derived from the same columns that are
    /// serialized as SourceSchema.
    /// </summary>
    private CInitialPassThroughStep FromDataSourceInitialStep(StepId id, string name, IFromDataSourceTableLoaderState loader)
    {
        var sourceSchema = fromDataSourceLoaderInitialStreamTransform.StreamGenerateSchema(loader.SelectedColumns);

        return InitialStepWithStagingTable(
            id,
            name,
            sourceSchema,
            fromDataSourceTableStagingSchemaTransformer.GetStagingSchema(sourceSchema, loader),
            loader.OverrideSettings
        );
    }

    /// <summary>
    /// Query-backed counterpart of the table overload, differing only in which staging transformer
    /// is used.
    /// </summary>
    private CInitialPassThroughStep FromDataSourceInitialStep(StepId id, string name, IFromDataSourceQueryLoaderState loader)
    {
        var sourceSchema = fromDataSourceLoaderInitialStreamTransform.StreamGenerateSchema(loader.SelectedColumns);

        return InitialStepWithStagingTable(
            id,
            name,
            sourceSchema,
            fromDataSourceQueryStagingSchemaTransformer.GetStagingSchema(sourceSchema, loader),
            loader.OverrideSettings
        );
    }

    /// <summary>
    /// Shared by every loader kind. The source schema is serialized in full. Overrides are limited
    /// to columns present in the staging schema. StreamColumns holds only the staging columns the
    /// source lacks.
    /// </summary>
    private static CInitialPassThroughStep InitialStepWithStagingTable(
        StepId id,
        string name,
        IPipelineTableSchema sourceSchema,
        IPipelineTableSchema stagingSchema,
        FromSourceLoaderOverrideSettings overrideSettings)
    {
        var sourceSchemaSerialized = SerializedPipelineTableSchema(sourceSchema);
        var overrides = SerializedOverrides(overrideSettings, stagingSchema);
        // The schema indexer yields null for an unknown id, which is what marks a column as
        // staging-only. For example, source {A, B} and staging {A, B, LoadTime} give StreamColumns
        // = [LoadTime].
        var stagingOnly = stagingSchema.Columns
            .Where(c => sourceSchema[c.Id] == null)
            .Select(c => new CColumn
            {
                ColumnId = c.Id.Value,
                Name = new CDatabaseObjectName { Display = c.Name.Display.Value, Database = c.Name.Database.Value },
                DataType = DataTypeSerialization.SerializedDataType(c.DataType)
            }).ToArray();

        return new CInitialPassThroughStep
        {
            Id = id,
            Name = name,
            SourceSchema = sourceSchemaSerialized,
            Overrides = overrides,
            StreamColumns = stagingOnly
        };
    }

    /// <summary>
    /// Override options are keyed by column id string. Keys with no matching staging column are
    /// dropped. The rest are sorted with ordinal comparison, so the same settings always serialize
    /// in the same order, whatever the dictionary's enumeration order.
    /// </summary>
    private static CLoaderOverride[] SerializedOverrides(
        FromSourceLoaderOverrideSettings overrideSettings,
        IPipelineTableSchema stagingSchema)
    {
        var overrides = overrideSettings.Options
            .Where(kvp => stagingSchema[new ColumnId(kvp.Key)] != null)
            .OrderBy(kvp => kvp.Key, StringComparer.Ordinal)
            .Select(kvp => new CLoaderOverride
            {
                ColumnId = kvp.Key,
                Name = kvp.Value.NameUpdateOptions.Safe(DatabaseObjectNameSerialization.SerializedDatabaseObjectName),
                DataType = kvp.Value.DataType.Safe(DataTypeSerialization.SerializedDataType)
            })
            .ToArray();
        return overrides;
    }

    /// <summary>
    /// Serializes every column with its id, display and database names and data type, in the
    /// schema's own column order.
    /// </summary>
    private static CColumn[] SerializedPipelineTableSchema(IPipelineTableSchema schema)
    {
        return schema.Columns.Select(c => new CColumn
        {
            ColumnId = c.Id.Value,
            Name = new CDatabaseObjectName { Display = c.Name.Display.Value, Database = c.Name.Database.Value },
            DataType = DataTypeSerialization.SerializedDataType(c.DataType),
        }).ToArray();
    }

    /// <summary>
    /// The display and database names are read with null-conditional access, so a missing display
    /// name or missing database options give a null name part.
    /// </summary>
    private static CColumnUpdateOptions ColumnUpdateOptionsFromDomain(ColumnUpdateOptions options)
    {
        return new CColumnUpdateOptions
        {
            Name = new CDatabaseObjectName
            {
                Display = options.NameUpdateOptions.Display?.Value,
                Database = options.NameUpdateOptions.DatabaseOptions?.Database?.Value
            },
            DataType = options.DataType.Safe(DataTypeSerialization.SerializedDataType)
        };
    }

    /// <summary>
    /// Maps each aggregated column, the template, the row-count output column and the optional
    /// primary key output column. The domain aggregation and template enums are converted to their
    /// serialization-model counterparts with EnumTypeHelper.ConvertByName.
    /// </summary>
    private static CAggregateStep AggregateStep(AggregateStepState step)
    {
        var settings = step.AggregateSettings;
        var aggregations = settings.ColumnSettings.Select(a => new CAggregation
        {
            ColumnId = ((string?)a.OutputColumnId)!,
            AggregationType = EnumTypeHelper.ConvertByName<SerializationModel.SColumnAggregationType>(a.ColumnAggregationType),
            Options = ColumnUpdateOptionsFromDomain(a.ColumnUpdateOptions)
        });
        return new CAggregateStep
        {
            Id = new StepId(step.Id),
            Name = step.Name,
            Template = EnumTypeHelper.ConvertByName<SerializationModel.SAggregationTemplate>(settings.Template),
            Aggregations = aggregations.ToArray(),
            RowCountSettings = new CRowCountAggregation
            {
                ColumnId = settings.RowCountSettings.OutputColumnId.Value,
                Name = DatabaseObjectNameSerialization.SerializedDatabaseObjectName(settings.RowCountSettings.Name),
                DataType = DataTypeSerialization.SerializedDataType(settings.RowCountSettings.DataType)
            },
            PrimaryKeySettings = settings.PrimaryKeySettings.Safe(pk => new CPrimaryKeyAggregation
            {
                ColumnId = pk.OutputColumnId.Value,
                Name = DatabaseObjectNameSerialization.SerializedDatabaseObjectName(pk.Name),
                DataType = DataTypeSerialization.SerializedDataType(pk.DataType)
            })
        };
    }

    /// <summary>
    /// A history step serializes as two parts: the tracking settings, and the reporting settings
    /// whose shape depends on the reporting format.
    /// </summary>
    private static CHistoryStep HistoryStep(HistoryStepState step)
    {
        return new CHistoryStep
        {
            Id = new StepId(step.Id),
            Name = step.Name,
            HistorySettings = HistorySettings(step.HistorySettings),
            HistoryReportingSettings = SerializedHistoryReportingSettings(step.ReportingSettings)
        };
    }

    /// <summary>
    /// Each reporting variant sets its own format and only the columns that apply to it. SCD-style
    /// settings are reported as format None with an optional revision date column. Compensating
    /// settings add a compensating column. Snapshotting settings carry only the snapshot date
    /// column.
    /// </summary>
    private static CHistoryReportingSettings SerializedHistoryReportingSettings(IHistoryReportingSettingsState reportingSettings)
    {
        return reportingSettings.Match(
            historyScdSettings => new CHistoryReportingSettings
            {
                ReportingFormat = SerializationModel.SHistoryReportingFormat.None,
                RevisionDateColumn = historyScdSettings.RevisionDateColumnSettings.Safe(RevisionDateColumn)
            },
            historyCompensatingSettings => new CHistoryReportingSettings
            {
                ReportingFormat = SerializationModel.SHistoryReportingFormat.Compensating,
                CompensatingColumn = historyCompensatingSettings.CompensatingColumnSettings.Safe(CompensatingColumn),
                RevisionDateColumn = historyCompensatingSettings.RevisionDateColumnSettings.Safe(RevisionDateColumn)
            },
            historySnapshottingSettings => new CHistoryReportingSettings
            {
                ReportingFormat = SerializationModel.SHistoryReportingFormat.Snapshotting,
                SnapshotDateColumn = historySnapshottingSettings.SnapshotDateColumnSettings.Safe(SnapshotDateColumn)
            }
        );
    }

    private static CHistoryRevisionDateColumnSettings RevisionDateColumn(HistoryRevisionDateColumnSettings settings)
    {
        return new CHistoryRevisionDateColumnSettings
        {
            ColumnId = settings.OutputColumnId.Value,
            Name = DatabaseObjectNameSerialization.SerializedDatabaseObjectName(settings.Name)
        };
    }

    private static CHistoryReportingColumn CompensatingColumn(HistoryCompensatingColumnSettings settings)
    {
        return new CHistoryReportingColumn
        {
            ColumnId = settings.OutputColumnId.Value,
            Name = DatabaseObjectNameSerialization.SerializedDatabaseObjectName(settings.Name),
            DataType = DataTypeSerialization.SerializedDataType(settings.DataType)
        };
    }

    /// <summary>
    /// DateRelationship is the id of the related date relationship; it is null when the settings
    /// have none.
    /// </summary>
    private static CHistorySnapshotDateColumnSettings SnapshotDateColumn(HistorySnapshotDateColumnSettingsState settings)
    {
        return new CHistorySnapshotDateColumnSettings
        {
            ColumnId = settings.OutputColumnId.Value,
            Name = DatabaseObjectNameSerialization.SerializedDatabaseObjectName(settings.Name),
            DateRelationship = settings.DateRelationship?.RelationshipId
        };
    }

    /// <summary>
    /// The five generated history columns all serialize through the same helper, and each tracked
    /// column also carries its update options and tracking type.
    /// </summary>
    private static CHistorySettings HistorySettings(HistorySettings settings)
    {
        return new CHistorySettings
        {
            RevisionColumnSettings = ColumnFromHistoryColumnSettings(settings.RevisionColumnSettings),
            RevisionStartColumnSettings = ColumnFromHistoryColumnSettings(settings.RevisionStartColumnSettings),
            RevisionEndColumnSettings = ColumnFromHistoryColumnSettings(settings.RevisionEndColumnSettings),
            IsCurrentColumnSettings = ColumnFromHistoryColumnSettings(settings.IsCurrentColumnSettings),
            DurationColumnSettings = ColumnFromHistoryColumnSettings(settings.DurationColumnSettings),
            ColumnTrackingTypes = settings.ColumnTrackingTypes.Select(c => new CColumnTrackingTypes
            {
                ColumnId = ((string?)c.OutputColumnId)!,
                Options = ColumnUpdateOptionsFromDomain(c.ColumnUpdateOptions),
                TrackingType = EnumTypeHelper.ConvertByName<SerializationModel.SColumnTrackingType>(c.ColumnTrackingType)
            }).ToArray()
        };
    }

    private static CHistoryReportingColumn ColumnFromHistoryColumnSettings(ICreatingOutputHistoryColumnSettings settings)
    {
        return new CHistoryReportingColumn
        {
            ColumnId = settings.OutputColumnId.Value,
            Name = DatabaseObjectNameSerialization.SerializedDatabaseObjectName(settings.Name),
            DataType = DataTypeSerialization.SerializedDataType(settings.DataType)
        };
    }

    /// <summary>
    /// SourceSchema is taken from the step's own InputSchema, so it describes the columns the step
    /// was built against, not what the loader currently produces.
    /// </summary>
    private static CInitialMappingStep InitialMappingStep(InitialMappingStepState step)
    {
        return new CInitialMappingStep
        {
            Id = new StepId(step.Id),
            Name = step.Name,
            Mappings = step.MappingSettings.ColumnSettings.Select(MappingColumnFromDomain).ToArray(),
            SourceSchema = step.InputSchema.Columns.Select(c => new CColumn
            {
                ColumnId = c.Id.Value,
                Name = new CDatabaseObjectName { Display = c.Name.Display.Value, Database = c.Name.Database.Value },
                DataType = DataTypeSerialization.SerializedDataType(c.DataType)
            }).ToArray(),
        };
    }

    /// <summary>
    /// Unlike the initial mapping step, a plain mapping step carries only its column mappings,
    /// under ColumnMappings rather than Mappings.
    /// </summary>
    private static CMappingStep MappingStep(MappingStepState step)
    {
        return new CMappingStep
        {
            Id = new StepId(step.Id),
            Name = step.Name,
            ColumnMappings = step.MappingSettings.ColumnSettings.Select(MappingColumnFromDomain).ToArray()
        };
    }

    /// <summary>
    /// The name parts stay null when the mapping does not rename the column. ApplyColumnMapping
    /// reads a null part as "leave unchanged".
    /// </summary>
    private static CColumnMapping MappingColumnFromDomain(MappingColumnSettings settings)
    {
        return new CColumnMapping
        {
            ColumnId = ((string?)settings.OutputColumnId)!,
            Name = new CDatabaseObjectName
            {
                Display = settings.DisplayName?.Value,
                Database = settings.DatabaseOptions?.Database?.Value
            },
            DataType = settings.DataType.Safe(DataTypeSerialization.SerializedDataType)
        };
    }

    /// <summary>
    /// Collects the statement, its validation state, the column mappings and the detected output
    /// schema.
    /// </summary>
    private static CSqlStep SqlStep(Core.DomainModel.Pipelines.Steps.SqlStepState step)
    {
        var settings = step.SqlStatementSettings;

        var cStep = new CSqlStep
        {
            Id = new StepId(step.Id),
            Name = step.Name,
            ExpressionStatus = EnumTypeHelper.ConvertByName<SerializationModel.SSqlExpressionStatus>(settings.ExpressionStatus),
            ValidationMessage = settings.ExpressionStatus is SqlExpressionStatus.Valid ? null : settings.ValidationMessage,
            ColumnMappings  = settings.ColumnSettings.Select(c => new CColumnMapping
            {
                ColumnId = c.OutputColumnId.Value,
                Name = new CDatabaseObjectName
                {
                    Display =c.DisplayName?.Value,
                    Database = c.DatabaseOptions?.Database?.Value
                },
                DataType = c.DataType.Safe(DataTypeSerialization.SerializedDataType)
            }).ToArray(),
            OutputSchema = settings.DetectedSchema?.Columns.Select(c => new CColumn
            {
                ColumnId = c.Id.Value,
                Name = new CDatabaseObjectName
                {
                    Display = c.Name.Display.Value,
                    Database = c.Name.Database.Value
                },
                DataType = DataTypeSerialization.SerializedDataType(c.DataType)
            }).ToArray() ?? Array.Empty<CColumn>(),
            SqlStatement = SqlExpressionSerialization.Serialize(settings.Statement, settings.Tokens)
        };

        return cStep;
    }

    /// <summary>
    /// The union pipeline is referred to by the id of a reference built through the supplied
    /// factory. The reference is created only when the step names a union pipeline.
    /// </summary>
    private static CUnionStep UnionStep(UnionStepState step, IPipelineReferenceFactory pipelineReferenceFactory)
    {
        var settings = step.UnionSettings;
        return new CUnionStep
        {
            Id = new StepId(step.Id),
            Name = step.Name,
            UnionPipeline = settings.UnionPipeline.Safe(p => pipelineReferenceFactory.CreatePipelineReference(p).Id),
            Mappings = settings.ColumnSettings.Select(UnionMappingFromState).ToArray()
        };
    }

    /// <summary>
    /// Each mapping variant keeps only the ids that apply to it. A both-side mapping with a missing
    /// id serializes that id as an empty string rather than null.
    /// </summary>
    private static CUnionMapping UnionMappingFromState(IUnionMapping union)
    {
        return union.Match<CUnionMapping>(
            bothSideUnionMapping => new CBothSideUnionMapping
            {
                InColumnId = bothSideUnionMapping.InColumnId?.Value ?? string.Empty,
                UnionColumnId = bothSideUnionMapping.UnionColumnId?.Value ?? string.Empty,
                UnionColumnDataType = bothSideUnionMapping.UnionColumnDataType.Safe(DataTypeSerialization.SerializedDataType),
                Options = ColumnUpdateOptionsFromDomain(bothSideUnionMapping.ColumnUpdateOptions)
            },
            hostSideOnlyUnionMapping => new CHostSideOnlyUnionMapping
            {
                InColumnId = hostSideOnlyUnionMapping.InColumnId!.Value,
                Options = ColumnUpdateOptionsFromDomain(hostSideOnlyUnionMapping.ColumnUpdateOptions)
            },
            unionSideOnlyUnionMapping => new CUnionSideOnlyUnionMapping
            {
                UnionColumnId = unionSideOnlyUnionMapping.UnionColumnId.Value,
                Name = DatabaseObjectNameSerialization.SerializedDatabaseObjectName(unionSideOnlyUnionMapping.Name),
                DataType = unionSideOnlyUnionMapping.UnionColumnDataType.Safe(DataTypeSerialization.SerializedDataType)
            }
        );
    }

    /// <summary>
    /// Serializes all four unpivot settings groups. A null pivot key value is sent as an empty
    /// string.
    /// </summary>
    private static CUnpivotStep UnpivotStep(UnpivotStepState step)
    {
        var settings = step.UnpivotSettings;
        return new CUnpivotStep
        {
            Id = new StepId(step.Id),
            Name = step.Name,
            UnpivotColumnSettings = settings.UnpivotColumnSettings.Select(c => new CUnpivotColumnSettings
            {
                InputColumnId = c.InputColumnId.Value,
                PivotKeyValue = c.PivotKeyValue.Value ?? string.Empty,
                MeasureColumnId = c.MeasureColumn.ColumnId.Value
            }).ToArray(),
            PassThroughColumnSettings = settings.PassThroughColumnSettings.Select(c => new CPassThroughColumnSettings
            {
                ColumnId = c.OutputColumnId.Value,
                Options = ColumnUpdateOptionsFromDomain(c.ColumnUpdateOptions),
            }).ToArray(),
            MeasureColumnSettings = settings.MeasureColumnSettings.Select(c => new CUnpivotMeasureColumnSettings
            {
                ColumnId = c.OutputColumnId.Value,
                Name = DatabaseObjectNameSerialization.SerializedDatabaseObjectName(c.Name),
                DataType = c.DataTypeOverride.Safe(DataTypeSerialization.SerializedDataType),
            }).ToArray(),
            PivotColumnSettings = new CPivotColumnSettings
            {
                ColumnId = settings.PivotColumnSettings.OutputColumnId.Value,
                Name = DatabaseObjectNameSerialization.SerializedDatabaseObjectName(settings.PivotColumnSettings.Name),
                DataType = DataTypeSerialization.SerializedDataType(settings.PivotColumnSettings.DataType)
            }
        };
    }

    /// <summary>
    /// Lists the columns the step expects in its InputSchema that the previous step no longer
    /// outputs. For example, expected {A, B, C} and previous output {A, C} give [B]. The serialized
    /// column data comes from the step's own InputSchema.
    /// </summary>
    private static CColumn[] SerializedMissingInputColumns(IStepState step, IPipelineTableSchema previousStepOutputSchema)
    {
        // A hash set keeps each membership test constant-time, instead of scanning the previous
        // output once for each expected column.
        var actualColumnIds = new HashSet<ColumnId>(previousStepOutputSchema.Columns.Select(c => c.Id));
        return step.InputSchema.Columns
            .Where(c => !actualColumnIds.Contains(c.Id))
            .Select(c => new CColumn
            {
                ColumnId = c.Id.Value,
                Name = new CDatabaseObjectName { Display = c.Name.Display.Value, Database = c.Name.Database.Value },
                DataType = DataTypeSerialization.SerializedDataType(c.DataType)
            }).ToArray();
    }

    /// <summary>
    /// Status and error message both come from the calculation's status. Expression and
    /// TemplateType depend on the calculation kind: SQL expressions get a serialized expression and
    /// no template type, and the other two kinds get a template type but no expression.
    /// </summary>
    private static CCalculation SerializedCalculation(ICalculationSettings calculation)
    {
        return new CCalculation
        {
            Id = calculation.OutputColumnId.Value,
            DetectedDataType = calculation.DetectedDataType.Safe(DataTypeSerialization.SerializedDataType),
            DataTypeOverride = calculation.DataTypeOverride.Safe(DataTypeSerialization.SerializedDataType),
            Status = CalculationStatus(calculation),
            ErrorMessage = calculation.Status.Match(
                _ => null,
                _ => null,
                invalid => invalid.Message
            ),
            Name = DatabaseObjectNameSerialization.SerializedDatabaseObjectName(calculation.Name),
            Expression = calculation.Match(
                sqlExpression => SqlExpressionSerialization.Serialize(sqlExpression.Expression, sqlExpression.Dependencies),
                _ => null,
                _ => null
            ),
            TemplateType =  calculation.Match(
                sqlExpression => null,
                _ => "time zone conversion",
                template => (string?)template.TemplateId
            )
        };
    }

    /// <summary>
    /// Flattens the nested status into one enum: Valid, Untested, or one of three invalid causes.
    /// ApplyCalculation compares against this value to reject status edits.
    /// </summary>
    private static SerializationModel.SCalculationStatusType CalculationStatus(ICalculationSettings calculation)
    {
        return calculation.Status.Match(
            _ => SerializationModel.SCalculationStatusType.Valid,
            _ => SerializationModel.SCalculationStatusType.Untested,
            invalid => invalid.Match(
                _ => SerializationModel.SCalculationStatusType.WarehouseError,
                _ => SerializationModel.SCalculationStatusType.DependencyError,
                _ => SerializationModel.SCalculationStatusType.UnknownError
            )
        );
    }

    /// <summary>
    /// The relationship path is sent as the ordered list of relationship ids. When the remote
    /// column has no id or name, the text ERROR is sent in its place.
    /// </summary>
    private static CLookup SerializedLookup(ILookupSettings lookup)
    {
        return new CLookup
        {
            RelationshipPath = lookup.LookupPath.Select(p => p.RelationshipReference.RelationshipId.Value).ToArray(),
            RemoteColumn = new CColumnReference
            {
                ColumnId = lookup.LookupColumn.ColumnId?.Value ?? "ERROR",
                ColumnName = lookup.LookupColumn.Name ?? "ERROR",
            },
            RemoteColumnDataType = DataTypeSerialization.SerializedDataType(lookup.SourceDataType),
            Name = DatabaseObjectNameSerialization.SerializedDatabaseObjectName(lookup.Name),
            DataTypeOverride = lookup.DataTypeOverride.Safe(DataTypeSerialization.SerializedDataType),
            IsAddOnly = lookup.IsAddOnly,
            ColumnId = lookup.OutputColumnId
        };
    }

    /// <summary>
    /// Applies an edited definition to the live step state in place. The name is written only when
    /// it differs. The transform sections are applied only when the update derives from
    /// CStepWithTransforms.
    /// </summary>
    public static void ApplyStep(IStepState existingStep, CStepDefinition update)
    {
        if (existingStep.Name != update.Name)
        {
            existingStep.Name = update.Name;
        }

        if (update is CStepWithTransforms stepWithTransforms)
        {
            ApplyTransforms(existingStep, stepWithTransforms);
        }
    }

    /// <summary>
    /// The shared transform sections are applied first, in a fixed order. After that, only initial
    /// mapping and plain mapping steps reconcile their column mappings. The cast through object
    /// throws InvalidCastException unless the update is the Copilot type matching the step kind.
    /// </summary>
    private static void ApplyTransforms(IStepState step, CStepWithTransforms update)
    {
        ApplyFilter(step, update.Filter);
        ApplyUnmapping(step, update.RemovedColumns);
        ApplyCalculations(step, update.Calculations);
        ApplyLookups(step, update.Lookups);

        step.Switch(
            initialMapping => ApplyColumnMappings(initialMapping, ((CInitialMappingStep)(object)update).Mappings),
            _ => { },
            mapping => ApplyColumnMappings(mapping, ((CMappingStep)(object)update).ColumnMappings),
            _ => { },
            _ => { },
            _ => { },
            _ => { },
            _ => { },
            _ => { },
            _ => { },
            _ => { },
            _ => { }
        );
    }

    /// <summary>
    /// The parsed filter's children and logical operator are copied onto the existing root clause
    /// group, so the step keeps the same root group instance.
    /// </summary>
    private static void ApplyFilter(IStepState step, string filter)
    {
        var parsedFilter = StepFilterSerialization.Parse(filter);
        var existingFilter = step.FilterSettings.RootClauseGroup;
        existingFilter.SetChildren(parsedFilter.Children);
        existingFilter.SetLogicalOperator(parsedFilter.LogicalOperator);
    }

    /// <summary>
    /// Reconciles by set difference, so duplicate ids in the update collapse. For example, current
    /// {a, b} and update {b, c} remove a and add c, leaving b untouched.
    /// </summary>
    private static void ApplyUnmapping(IStepState step, string[] removedColumns)
    {
        var currentSetActiveColumns = step.UnmapTransformSettings.UnmappedColumnIds.Select(c => c.Value).ToHashSet();
        var updatedSet = removedColumns.ToHashSet();

        var toRemove = currentSetActiveColumns.Except(updatedSet);
        var toAdd = updatedSet.Except(currentSetActiveColumns);

        foreach (var columnId in toRemove)
        {
            step.UnmapTransformSettings.RemoveUnmappedColumn(new ColumnId(columnId));
        }

        foreach (var columnId in toAdd)
        {
            step.UnmapTransformSettings.AddUnmappedColumn(new ColumnId(columnId));
        }
    }

    /// <summary>
    /// Reconciles by output column id. Existing calculations missing from the update are removed,
    /// ones still present are updated, and the rest are added. The set of existing ids is taken
    /// before any removal, so it decides update versus add.
    /// </summary>
    private static void ApplyCalculations(IStepState step, CCalculation[] update)
    {
        var existingColumns = step.CalculationTransformSettings.ColumnSettings.Select(c => c.OutputColumnId).ToHashSet();

        // The ids to remove are computed against the snapshot set, not the live settings, so
        // removing entries does not disturb this enumeration.
        foreach (var existingColumnId in existingColumns.Except(update.Select(c => new ColumnId(c.Id))))
        {
            step.CalculationTransformSettings.RemoveSettings(existingColumnId);
        }

        foreach (var calculation in update)
        {
            if (existingColumns.Contains(new ColumnId(calculation.Id)))
            {
                ApplyCalculation(step.CalculationTransformSettings.GetColumnSettings(new ColumnId(calculation.Id)), calculation);
            }
            else
            {
                AddCalculation(step, calculation);
            }
        }
    }

    /// <summary>
    /// Only expression calculations can be created here; they start Untested with no dependencies.
    /// An empty id gets a fresh GUID. A new calculation with a template type but no expression adds
    /// nothing, and one with neither throws.
    /// </summary>
    private static void AddCalculation(IStepState step, CCalculation update)
    {
        var columnId = new ColumnId(update.Id.Length > 0 ? update.Id : Guid.NewGuid().ToString());
        var name = DatabaseObjectNameSerialization.DeserializeDatabaseObjectName(update.Name);
        var dataType = update.DataTypeOverride != null ? DataTypeSerialization.DeserializeDataType(update.DataTypeOverride) : null;
        if (update.Expression != null)
        {
            step.CalculationTransformSettings.AddSettings(new SqlExpressionCalculationSettings(columnId, name)
            {
                Expression = update.Expression,
                Dependencies = [],
                Status = new CalculationStatus.UntestedStatus(),
                DataTypeOverride = dataType
            });
        }
        else if (update.TemplateType == null)
        {
            throw new InvalidToolUsageException("A new calculation must specify an expression or a template type.");
        }
    }

    /// <summary>
    /// Only the name, the data type override and, for SQL expressions, an unchanged expression are
    /// accepted. The name is replaced only when its display part changes. Any change to the
    /// detected data type, status or expression text throws InvalidToolUsageException.
    /// </summary>
    private static void ApplyCalculation(ICalculationSettings existing, CCalculation update)
    {
        var name =  DatabaseObjectNameSerialization.DeserializeDatabaseObjectName(update.Name);
        if (existing.Name.Display != name.Display)
        {
            existing.Name = name;
        }

        var detectedDataType = update.DetectedDataType != null ? DataTypeSerialization.DeserializeDataType(update.DetectedDataType) : null;
        if (detectedDataType != null && !detectedDataType.Equals(existing.DetectedDataType))
        {
            throw new InvalidToolUsageException("Detected data type cannot be updated directly.");
        }
        // Status is compared in its flattened serialized form, the same form SerializedCalculation
        // produced.
        if (update.Status != CalculationStatus(existing))
        {
            throw new InvalidToolUsageException("Calculation status cannot be updated directly.");
        }
        // An override equal to the detected type is stored as null. For example, a detected type
        // of int with an override of int clears the override. A null override in the update also
        // clears it.
        if (update.DataTypeOverride != null)
        {
            var dataTypeOverride = DataTypeSerialization.DeserializeDataType(update.DataTypeOverride);
            existing.DataTypeOverride = dataTypeOverride.Equals(existing.DetectedDataType) ? null : dataTypeOverride;
        }
        else
        {
            existing.DataTypeOverride = null;
        }
        existing.Switch(
            sqlExpression =>
            {
                // The existing expression is re-serialized with its dependencies and compared as
                // text, so any edit to the expression is rejected. Template calculations skip this
                // check.
                if (SqlExpressionSerialization.Serialize(sqlExpression.Expression, sqlExpression.Dependencies) != update.Expression)
                {
                    throw new InvalidToolUsageException("Calculated expressions can only be updated in the UI.");
                }
            },
            _ => { },
            _ => { }
        );
    }

    /// <summary>
    /// Converts a Copilot mapping into update options for a new mapping column. An explicit
    /// database name wins. Without one, a display name makes the database name follow the display.
    /// With neither, database options stay null.
    /// </summary>
    private static ColumnUpdateOptions ColumnUpdateOptionsForMapping(CColumnMapping options)
    {
        var nameUpdateOptions = new DatabaseObjectNameUpdateOptions
        {
            Display = options.Name.Display != null ? new DisplayName(options.Name.Display) : null,
            DatabaseOptions = options.Name.Database is not null
                ? DatabaseNameUpdateOptions.CreateForDatabase(new DatabaseName(options.Name.Database))
                : options.Name.Display is not null ? DatabaseNameUpdateOptions.CreateForUseDisplay() : null
        };

        var updateOptions = new ColumnUpdateOptions(nameUpdateOptions)
        {
            DataType = options.DataType.Safe(DataTypeSerialization.DeserializeDataType)
        };

        return updateOptions;
    }

    /// <summary>
    /// Existing lookups missing from the update are removed, and the rest are updated. Any lookup
    /// id not already present throws. By the time it throws, the removals have already happened.
    /// </summary>
    private static void ApplyLookups(IStepState step, CLookup[] update)
    {
        var existingLookupColumnIds = step.LookupTransformSettings.ColumnSettings.Select(c => c.OutputColumnId).ToHashSet();

        foreach (var columnId in existingLookupColumnIds.Except(update.Select(c => new ColumnId(((string?)c.ColumnId)!))))
        {
            step.LookupTransformSettings.RemoveSettings(columnId);
        }

        foreach (var lookup in update)
        {
            if (existingLookupColumnIds.Contains(new ColumnId(((string?)lookup.ColumnId)!)))
            {
                ApplyLookup(step.LookupTransformSettings.GetColumnSettings(new ColumnId(((string?)lookup.ColumnId)!)), lookup);
            }
            else
            {
                throw new InvalidToolUsageException("New lookups cannot be added via patch.");
            }
        }
    }

    /// <summary>
    /// Overwrites all three editable fields unconditionally. A null override in the update clears
    /// any existing override.
    /// </summary>
    private static void ApplyLookup(ILookupSettings existingLookup, CLookup update)
    {
        existingLookup.Name = DatabaseObjectNameSerialization.DeserializeDatabaseObjectName(update.Name);
        existingLookup.IsAddOnly = update.IsAddOnly;
        existingLookup.DataTypeOverride = update.DataTypeOverride != null ? DataTypeSerialization.DeserializeDataType(update.DataTypeOverride) : null;
    }

    /// <summary>
    /// Reconciles mappings by output column id, in the same pattern as calculations, except that
    /// unknown ids become new mapping columns built from ColumnUpdateOptionsForMapping.
    /// </summary>
    private static void ApplyColumnMappings(MappingStepStateBase step, CColumnMapping[] update)
    {
        var existingColumnIds = step.MappingSettings.ColumnSettings.Select(c => c.OutputColumnId).ToHashSet();

        foreach (var columnId in existingColumnIds.Except(update.Select(c => new ColumnId(c.ColumnId))))
        {
            step.MappingSettings.RemoveSettings(columnId);
        }

        foreach (var mapping in update)
        {
            if (existingColumnIds.Contains(new ColumnId(mapping.ColumnId)))
            {
                ApplyColumnMapping(step.MappingSettings.GetColumnSettings(new ColumnId(mapping.ColumnId)), mapping);
            }
            else
            {
                var outputColumnId = new ColumnId(mapping.ColumnId);
                var updateOptions = ColumnUpdateOptionsForMapping(mapping);
                step.MappingSettings.AddSettings(new MappingColumnSettings(updateOptions, outputColumnId));
            }
        }
    }

    /// <summary>
    /// Only fields present in the update are changed: null name parts and a null data type leave
    /// the current values as they are. An explicit database name takes precedence, and a
    /// display-only rename switches the database name to follow the display.
    /// </summary>
    private static void ApplyColumnMapping(MappingColumnSettings settings, CColumnMapping update)
    {
        if (update.Name.Display != null)
        {
            settings.DisplayName = new DisplayName(update.Name.Display);
        }
        if (update.Name.Database != null)
        {
            settings.DatabaseOptions = DatabaseNameUpdateOptions.CreateForDatabase(new DatabaseName(update.Name.Database));
        }
        else if (update.Name.Display != null)
        {
            settings.DatabaseOptions = DatabaseNameUpdateOptions.CreateForUseDisplay();
        }

        if (update.DataType != null)
        {
            settings.DataType = DataTypeSerialization.DeserializeDataType(update.DataType);
        }
    }
}
