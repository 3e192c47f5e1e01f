/*
 * Turns each pipeline step's domain settings into a serialization-model definition object, picking
 * the builder by the step's runtime type. SerializedDefinition is the single entry point. Each
 * private builder reads one step kind's settings and copies ids, names and data types across,
 * handing names, data types and column update options to the statically imported serializers.
 * Column ids are read with !.Value throughout, so a step whose settings lack a required id throws
 * during serialization instead of producing a partial object. Step kinds with nothing to report
 * come back as empty marker objects.
 */
using System;
using System.Linq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.SerializationModel;
using Pelvazo.Utilities;
using static ObmeDor.UI.Copilot.PipelineSummary.ColumnSerializer;
using static ObmeDor.UI.Copilot.PipelineSummary.ColumnUpdateOptionsSerializer;
using static ObmeDor.UI.Copilot.PipelineSummary.DataTypeSerialization;
using static ObmeDor.UI.Copilot.PipelineSummary.DatabaseObjectNameSerialization;

namespace ObmeDor.UI.Copilot.PipelineSummary
{
    public static class StepDefinitionSerialization
    {
        /// <summary>
        /// Classification, common output and REST steps carry no settings here and become empty
        /// objects; a common output step yields a CMappingStep with no mappings. Both initial steps
        /// take their source schema from the step's own InputSchema, not from their settings. Any
        /// other step type throws ArgumentOutOfRangeException with no parameter name.
        /// </summary>
        public static CStepDefinition SerializedDefinition(SStep step) =>
            step switch
            {
                SAggregateStep aggregate      => Aggregate(aggregate),
                SClassificationStep _         => new CClassificationStep(),
                SCommonOutputStep _           => new CMappingStep(),
                SHistoryStep history          => History(history),
                SInitialMappingStep initial   => InitialMapping(initial, step.InputSchema),
                SInitialPassThroughStep _     => new CInitialPassThroughStep
                {
                    SourceSchema = step.InputSchema.Columns.Select(SerializedColumn).ToArray()
                },
                SMappingStep mapping          => Mapping(mapping),
                SRestStep _                   => new CExternalLookupStep(),
                SSqlStep sql                  => Sql(sql),
                SUnionStep union              => Union(union),
                SUnpivotStep unpivot          => Unpivot(unpivot),
                _                             => throw new ArgumentOutOfRangeException()
            };

        /// <summary>
        /// Builds the aggregate definition from the template, the per-column aggregations, a
        /// required row-count column and a primary-key column.
        /// </summary>
        private static CAggregateStep Aggregate(SAggregateStep aggregate)
        {
            // Deferred query; it runs only when ToArray is called while building the step below.
            var aggregations = aggregate.AggregateSettings.Aggregations.Select(a =>
                new CAggregation
                {
                    ColumnId        = a.ColumnId!.Value,
                    AggregationType = a.AggregationType,
                    Options         = SerializedColumnUpdateOptions(a.Options)
                });

            // Row-count settings are dereferenced directly, so a missing row-count ColumnId
            // throws. Primary-key settings are instead passed through SafeUtils.Safe together with
            // the mapping lambda.
            var aggregateStep = new CAggregateStep
            {
                Template = aggregate.AggregateSettings.Template,
                Aggregations = aggregations.ToArray(),
                RowCountSettings = new CRowCountAggregation
                {
                    ColumnId = aggregate.AggregateSettings.RowCountSettings.ColumnId!.Value,
                    Name     = SerializedDatabaseObjectName(aggregate.AggregateSettings.RowCountSettings.Name)!,
                    DataType = SerializedDataType(aggregate.AggregateSettings.RowCountSettings.DataType)
                },
                    PrimaryKeySettings = SafeUtils.Safe(aggregate.AggregateSettings.PrimaryKeySettings, _ => new CPrimaryKeyAggregation
                    {
                        ColumnId = _.ColumnId!.Value,
                        Name = SerializedDatabaseObjectName(_.Name)!,
                        DataType = SerializedDataType(_.DataType)
                    })
            };

            return aggregateStep;
        }

        /// <summary>
        /// Combines the tracking settings and the reporting settings, each built by its own helper
        /// below.
        /// </summary>
        private static CHistoryStep History(SHistoryStep step) =>
            new()
            {
                HistorySettings = HistorySettings(step.HistorySettings),
                HistoryReportingSettings = ReportingSettings(step.HistoryReportingSettings)
            };

        /// <summary>
        /// Copies the five fixed history columns (revision, revision start, revision end,
        /// is-current, duration) and the per-column tracking types. All five column settings and
        /// ColumnTrackingTypes must be present with ids set, or this throws.
        /// </summary>
        private static CHistorySettings HistorySettings(SHistorySettings settings)
        {
            // These names keep the nullable result of SerializedDatabaseObjectName, unlike the
            // row-count and primary-key names in Aggregate, which are asserted non-null with !.
            var revision = new CHistoryReportingColumn
            {
                ColumnId = settings.RevisionColumnSettings.ColumnId!.Value,
                Name     = SerializedDatabaseObjectName(settings.RevisionColumnSettings.Name), DataType = SerializedDataType(settings.RevisionColumnSettings.DataType)
            };

            var revisionStart = new CHistoryReportingColumn
            {
                ColumnId = settings.RevisionStartColumnSettings.ColumnId!.Value,
                Name     = SerializedDatabaseObjectName(settings.RevisionStartColumnSettings.Name), DataType = SerializedDataType(settings.RevisionStartColumnSettings.DataType)
            };
            var revisionEnd = new CHistoryReportingColumn
            {
                ColumnId = settings.RevisionEndColumnSettings.ColumnId!.Value,
                Name     = SerializedDatabaseObjectName(settings.RevisionEndColumnSettings.Name), DataType = SerializedDataType(settings.RevisionEndColumnSettings.DataType)
            };

            var isCurrent = new CHistoryReportingColumn
            {
                ColumnId = settings.IsCurrentColumnSettings.ColumnId!.Value,
                Name     = SerializedDatabaseObjectName(settings.IsCurrentColumnSettings.Name), DataType = SerializedDataType(settings.IsCurrentColumnSettings.DataType)
            };
            var duration = new CHistoryReportingColumn
            {
                ColumnId = settings.DurationColumnSettings.ColumnId!.Value,
                Name     = SerializedDatabaseObjectName(settings.DurationColumnSettings.Name), DataType = SerializedDataType(settings.DurationColumnSettings.DataType)
            };

            // Materialized here, so the returned settings hold an array with one entry per tracked
            // column, carrying its tracking type and update options.
            var trackedColumns = settings.ColumnTrackingTypes!.Select(c =>
                new CColumnTrackingTypes { ColumnId = c.ColumnId!.Value, Options = SerializedColumnUpdateOptions(c.Options), TrackingType = c.TrackingType }).ToArray();

            return new()
            {
                RevisionColumnSettings   = revision,
                RevisionStartColumnSettings = revisionStart,
                RevisionEndColumnSettings   = revisionEnd,
                IsCurrentColumnSettings     = isCurrent,
                DurationColumnSettings      = duration,
                ColumnTrackingTypes      = trackedColumns
            };
        }

        /// <summary>
        /// Which optional column is filled depends on the reporting format. Compensating is filled
        /// only for Compensating, snapshot date only for Snapshotting, and revision date for None (the SCD form) or
        /// Compensating.
        /// </summary>
        private static CHistoryReportingSettings ReportingSettings(SHistoryReportingSettings settings)
        {
            // Worked case: with ReportingFormat Compensating, CompensatingColumnSettings and
            // RevisionDateColumnSettings must both be set, because each is dereferenced with !,
            // while SnapshotDateColumnSettings is never read and may be null.
            var compensatingColumn = settings.ReportingFormat == SHistoryReportingFormat.Compensating
                                         ? new CHistoryReportingColumn
                                           {
                                               ColumnId  = settings.CompensatingColumnSettings!.ColumnId!.Value,
                                               Name = SerializedDatabaseObjectName(settings.CompensatingColumnSettings.Name), DataType = SerializedDataType(settings.CompensatingColumnSettings.DataType)
                                           }
                                         : null;

            // The snapshot column carries no data type. Instead it records the relationship used
            // for dates, rewrapped as a RelationshipId built from the domain relationship's Id.
            var snapshotDateColumn = settings.ReportingFormat == SHistoryReportingFormat.Snapshotting
                                         ? new CHistorySnapshotDateColumnSettings
                                           {
                                               ColumnId        = settings.SnapshotDateColumnSettings!.ColumnId!.Value,
                                               Name            = SerializedDatabaseObjectName(settings.SnapshotDateColumnSettings!.Name)!,
                                               DateRelationship = new RelationshipId(settings.SnapshotDateColumnSettings.DateRelationship.Id)
                                           }
                                         : null;

            // The revision-date column records only an id and a name, with no data type.
            var revisionDateColumn = settings.ReportingFormat is SHistoryReportingFormat.None or SHistoryReportingFormat.Compensating
                                         ? new CHistoryRevisionDateColumnSettings
                                           {
                                               ColumnId = settings.RevisionDateColumnSettings!.ColumnId!.Value,
                                               Name     = SerializedDatabaseObjectName(settings.RevisionDateColumnSettings!.Name)!
                                           }
                                         : null;

            // Any format value other than the three checked above leaves all three optional
            // columns null.
            return new()
            {
                ReportingFormat        = settings.ReportingFormat,
                CompensatingColumn = compensatingColumn,
                SnapshotDateColumn = snapshotDateColumn,
                RevisionDateColumn = revisionDateColumn
            };
        }

        /// <summary>
        /// Like Mapping, but it also records every input-schema column as the source schema.
        /// </summary>
        private static CInitialMappingStep InitialMapping(SInitialMappingStep step, SPipelineTableSchema inputSchema) =>
            new()
            {
                Mappings    = step.ColumnMapping.Options!.Select(ColumnMapping).ToArray(),
                SourceSchema = inputSchema.Columns.Select(SerializedColumn).ToArray()
            };

        /// <summary>
        /// Options is asserted non-null, and each entry becomes a CColumnMapping through
        /// ColumnMapping.
        /// </summary>
        private static CMappingStep Mapping(SMappingStep step) =>
            new()
            {
                ColumnMappings = step.ColumnMapping.Options!.Select(ColumnMapping).ToArray()
            };

        /// <summary>
        /// Shared by the initial mapping, mapping and SQL builders. The name is derived from the
        /// whole options object, and the data type is converted through the Safe extension rather
        /// than directly.
        /// </summary>
        private static CColumnMapping ColumnMapping(SColumnUpdateOptionsMapping m) =>
            new() { ColumnId = m.ColumnId!.Value, Name = SerializedDatabaseObjectName(m.Options), DataType = m.Options.DataType.Safe(SerializedDataType) };

        /// <summary>
        /// The statement is cast to SSqlStatement to read its text, so any other statement type
        /// throws InvalidCastException.
        /// </summary>
        private static CSqlStep Sql(SSqlStep step)
        {
            // ValidationMessage is dropped when the status is Valid, so a message is reported only
            // for other statuses.
            return new()
            {
                ExpressionStatus = step.SqlStatementSettings.ExpressionStatus,
                ValidationMessage = step.SqlStatementSettings.ExpressionStatus == SSqlExpressionStatus.Valid ? null : step.SqlStatementSettings.ValidationMessage,
                SqlStatement      = ((SSqlStatement)step.SqlStatementSettings.SqlStatement).Statement,
                ColumnMappings    = step.SqlStatementSettings.ColumnOptions.Select(ColumnMapping).ToArray(),
                OutputSchema      = step.SqlStatementSettings.OutputSchema.Columns.Select(SerializedColumn).ToArray()
            };
        }

        /// <summary>
        /// References the other pipeline by the domain id of its resource and converts each mapping
        /// by kind. Both-side mappings keep both column ids and the union column's type.
        /// Host-side-only mappings keep the incoming column id and options. Union-side-only
        /// mappings define a new column with a name and type. An unknown mapping kind throws
        /// ArgumentOutOfRangeException naming m.
        /// </summary>
        private static CUnionStep Union(SUnionStep step) =>
            new()
            {
                UnionPipeline = new DomainObjectId(step.UnionSettings.UnionPipelineResourceId.DomainId),
                Mappings = step.UnionSettings.Mappings.Select(CUnionMapping (m) => m switch
                    {
                        SBothSideUnionMapping both => new CBothSideUnionMapping
                                                      {
                                                          InColumnId = both.InColumnId!.Value,
                                                          UnionColumnId = both.UnionColumnId!.Value,
                                                          UnionColumnDataType = SerializedDataType(both.UnionColumnDataType),
                                                          Options = SerializedColumnUpdateOptions(both.Options)
                                                      },
                        SHostSideOnlyUnionMapping hostOnly => new CHostSideOnlyUnionMapping
                                                              {
                                                                  InColumnId = hostOnly.InColumnId!.Value,
                                                                  Options = SerializedColumnUpdateOptions(hostOnly.Options)
                                                              },
                        SUnionSideOnlyUnionMapping  unionOnly => new CUnionSideOnlyUnionMapping
                                                                 {
                                                                     UnionColumnId = unionOnly.UnionColumnId!.Value,
                                                                     Name = SerializedDatabaseObjectName(unionOnly.Name)!,
                                                                     DataType = SerializedDataType(unionOnly.DataType)
                                                                 },
                        _                                     => throw new ArgumentOutOfRangeException(nameof(m))
                    })
                    .ToArray()
            };

        /// <summary>
        /// Serializes the four unpivot groups. Each unpivoted input column records its pivot key
        /// value and the id of the measure column it feeds, read through MeasureColumn, which must
        /// be set. Pass-through columns keep their update options. Measure columns each carry a
        /// name and type, and the pivot column is a single required entry.
        /// </summary>
        private static CUnpivotStep Unpivot(SUnpivotStep step) =>
            new()
            {
                UnpivotColumnSettings = step.UnpivotSettings.UnpivotColumnSettings.Select(c =>
                    new CUnpivotColumnSettings
                    {
                        InputColumnId  = c.InputColumnId!.Value,
                        PivotKeyValue  = c.PivotKeyValue,
                        MeasureColumnId = c.MeasureColumn!.ColumnId!.Value
                    }).ToArray(),
                PassThroughColumnSettings = step.UnpivotSettings.PassThroughColumnSettings.Select(c =>
                    new CPassThroughColumnSettings
                    {
                        ColumnId = c.ColumnId!.Value,
                        Options  = SerializedColumnUpdateOptions(c.Options)
                    }).ToArray(),
                MeasureColumnSettings = step.UnpivotSettings.MeasureColumnSettings.Select(c =>
                    new CUnpivotMeasureColumnSettings
                    {
                        ColumnId = c.ColumnId!.Value,
                        Name = SerializedDatabaseObjectName(c.Name), DataType = SerializedDataType(c.DataType)
                    }).ToArray(),
                 PivotColumnSettings = new CPivotColumnSettings
                                   {
                                       ColumnId = step.UnpivotSettings.PivotColumnSettings.ColumnId!.Value,
                                       Name = SerializedDatabaseObjectName(step.UnpivotSettings.PivotColumnSettings.Name), DataType = SerializedDataType(step.UnpivotSettings.PivotColumnSettings.DataType)
                                   }
            };
    }
}
