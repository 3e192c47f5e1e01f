using System;
using System.Linq;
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
        /// Maps each step type onto its summary definition and throws ArgumentOutOfRangeException
        /// for any type not listed. The arms test exact types in order, so if a listed type derives
        /// from another listed type, it must come before its base or the base arm will take it.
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
                    InputSchema = step.InputSchema.Columns.Select(SerializedColumn).ToArray()
                },
                SMappingStep mapping          => Mapping(mapping),
                SRestStep _                   => new CExternalLookupStep(),
                SSqlStep sql                  => Sql(sql),
                SUnionStep union              => Union(union),
                SUnpivotStep unpivot          => Unpivot(unpivot),
                _                             => throw new ArgumentOutOfRangeException()
            };

        /// <summary>
        /// Each aggregation and the row-count column need a ColumnId, because .Value on a null id
        /// throws. The primary-key settings are optional and come out null when absent.
        /// </summary>
        private static CAggregateStep Aggregate(SAggregateStep aggregate)
        {
            // This is deferred and runs only once, at the ToArray below.
            var aggregations = aggregate.AggregateSettings.Aggregations.Select(a =>
                new CAggregation
                {
                    ColumnId        = a.ColumnId!.Value,
                    AggregationType = a.AggregationType,
                    Options         = SerializedColumnUpdateOptions(a.Options)
                });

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
        /// Copies the tracking settings and the reporting settings into the summary.
        /// </summary>
        private static CHistoryStep History(SHistoryStep step) =>
            new()
            {
                HistorySettings = HistorySettings(step.HistorySettings),
                HistoryReportingSettings = ReportingSettings(step.HistoryReportingSettings)
            };

        /// <summary>
        /// Every one of the five system columns (revision, start, end, is-current, duration) needs
        /// a ColumnId. ColumnTrackingTypes must not be null.
        /// </summary>
        private static CHistorySettings HistorySettings(SHistorySettings settings)
        {
            var revision = new CColumn
            {
                ColumnId = settings.RevisionColumnSettings.ColumnId!.Value,
                Options  = SerializedColumnUpdateOptions(settings.RevisionColumnSettings.Name, settings.RevisionColumnSettings.DataType)
            };

            var revisionStart = new CColumn
            {
                ColumnId = settings.RevisionStartColumnSettings.ColumnId!.Value,
                Options  = SerializedColumnUpdateOptions(settings.RevisionStartColumnSettings.Name, settings.RevisionStartColumnSettings.DataType)
            };
            var revisionEnd = new CColumn
            {
                ColumnId = settings.RevisionEndColumnSettings.ColumnId!.Value,
                Options  = SerializedColumnUpdateOptions(settings.RevisionEndColumnSettings.Name, settings.RevisionEndColumnSettings.DataType)
            };

            var isCurrent = new CColumn
            {
                ColumnId = settings.IsCurrentColumnSettings.ColumnId!.Value,
                Options  = SerializedColumnUpdateOptions(settings.IsCurrentColumnSettings.Name, settings.IsCurrentColumnSettings.DataType)
            };
            var duration = new CColumn
            {
                ColumnId = settings.DurationColumnSettings.ColumnId!.Value,
                Options  = SerializedColumnUpdateOptions(settings.DurationColumnSettings.Name, settings.DurationColumnSettings.DataType)
            };

            // Each tracked column keeps its own update options and its tracking type.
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
        /// only for Transactional, snapshot date only for Snapshot, and revision date for Audit or
        /// Transactional. For any other format all three stay null.
        /// </summary>
        private static CHistoryReportingSettings ReportingSettings(SHistoryReportingSettings settings)
        {
            // The settings for the matching format must be present when that format is chosen, or
            // the ! dereference throws.
            var compensatingColumn = settings.ReportingFormat == SHistoryReportingFormat.Transactional
                                         ? new CColumn
                                           {
                                               ColumnId  = settings.CompensatingColumnSettings!.ColumnId!.Value,
                                               Options = SerializedColumnUpdateOptions(settings.CompensatingColumnSettings.Name, settings.CompensatingColumnSettings.DataType)
                                           }
                                         : null;

            var snapshotDateColumn = settings.ReportingFormat == SHistoryReportingFormat.Snapshot
                                         ? new CHistorySnapshotDateColumnSettings
                                           {
                                               ColumnId        = settings.SnapshotDateColumnSettings!.ColumnId!.Value,
                                               Name            = SerializedDatabaseObjectName(settings.SnapshotDateColumnSettings!.Name)!,
                                               DateRelationship = settings.SnapshotDateColumnSettings.DateRelationship.Id
                                           }
                                         : null;

            var revisionDateColumn = settings.ReportingFormat is SHistoryReportingFormat.Audit or SHistoryReportingFormat.Transactional
                                         ? new CHistoryRevisionDateColumnSettings
                                           {
                                               ColumnId = settings.RevisionDateColumnSettings!.ColumnId!.Value,
                                               Name     = SerializedDatabaseObjectName(settings.RevisionDateColumnSettings!.Name)!
                                           }
                                         : null;

            return new()
            {
                ReportingFormat        = settings.ReportingFormat,
                CompensatingColumnSettings = compensatingColumn,
                SnapshotDateColumnSettings = snapshotDateColumn,
                RevisionDateColumnSettings = revisionDateColumn
            };
        }

        /// <summary>
        /// The input schema is passed in separately from the step, and every one of its columns is
        /// included.
        /// </summary>
        private static CInitialMappingStep InitialMapping(SInitialMappingStep step, SPipelineTableSchema inputSchema) =>
            new()
            {
                Mappings    = step.ColumnMapping.Options!.Select(m => new CColumn { ColumnId = m.ColumnId!.Value, Options = SerializedColumnUpdateOptions(m.Options) }).ToArray(),
                InputSchema = inputSchema.Columns.Select(SerializedColumn).ToArray()
            };

        private static CMappingStep Mapping(SMappingStep step) =>
            new()
            {
                ColumnMappings = step.ColumnMapping.Options!.Select(m => new CColumn { ColumnId = m.ColumnId!.Value, Options = SerializedColumnUpdateOptions(m.Options) }).ToArray()
            };

        private static CSqlStep Sql(SSqlStep step)
        {
            // The validation message is dropped only when the expression is Correct, so any other
            // status keeps its message.
            return new()
            {
                ExpressionStatus = step.SqlStatementSettings.ExpressionStatus,
                ValidationMessage = step.SqlStatementSettings.ExpressionStatus == SSqlExpressionStatus.Correct ? null : step.SqlStatementSettings.ValidationMessage,
                SqlStatement      = ((SSqlStatement)step.SqlStatementSettings.SqlStatement).Statement,
                ColumnMappings    = step.SqlStatementSettings.ColumnOptions.Select(SerializedColumn).ToArray(),
                OutputSchema      = step.SqlStatementSettings.OutputSchema.Columns.Select(SerializedColumn).ToArray()
            };
        }

        /// <summary>
        /// The union pipeline is identified by the domain id of its resource. Each mapping keeps
        /// only the fields that exist on its side(s), and a mapping of an unknown type throws.
        /// </summary>
        private static CUnionStep Union(SUnionStep step) =>
            new()
            {
                UnionPipeline = step.UnionSettings.UnionPipelineResourceId.DomainId,
                Mappings = step.UnionSettings.Mappings.Select(m => m switch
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
        /// Every unpivot column has to reference a measure column that has an id. The pivot column
        /// is always emitted.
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
                    new CColumn
                    {
                        ColumnId = c.ColumnId!.Value,
                        Options = SerializedColumnUpdateOptions(c.Name, c.DataType)
                    }).ToArray(),
                 PivotColumnSettings = new CColumn
                                   {
                                       ColumnId = step.UnpivotSettings.PivotColumnSettings.ColumnId!.Value,
                                       Options = SerializedColumnUpdateOptions(step.UnpivotSettings.PivotColumnSettings.Name, step.UnpivotSettings.PivotColumnSettings.DataType)
                                   }
            };
    }
}
