/*
 * Converts a pipeline step from the S-prefixed serialization model into the matching C-prefixed
 * step definition by switching on the step's runtime type and handing each kind to a private
 * builder. The builders read the step's settings objects and unwrap column identifiers through
 * `.Value`. They pass names, data types and column update options through the shared serializer
 * helpers, and every built collection is turned into a list before it reaches a constructor. Some
 * step kinds carry no settings and map to empty definitions, while initial mapping and initial
 * pass-through also copy the columns of the step's input schema. No state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.SerializationModel;
using ObmeDor.UI.Controllers.Copilot.Tools.CopilotSerializedTypes;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Controllers.Copilot.Tools
{
    public static class StepDefinitionSerialization
    {
        /// <summary>
        /// Entry point that returns the definition for one step. A null step or any type not listed
        /// below reaches the default case and throws ArgumentOutOfRangeException.
        /// </summary>
        public static CStepDefinition SerializedDefinition(SStep step)
        {
            // Type patterns are tested top to bottom, so if one S type derived from another listed
            // later, the earlier case would take it.
            switch (step)
            {
                case SAggregateStep aggregate:
                    return Aggregate(aggregate);
                case SClassificationStep _:
                    return new CClassificationStep();
                // A common output step is serialized as a mapping step with an empty column list,
                // so it looks like a mapping with nothing mapped.
                case SCommonOutputStep _:
                    return new CMappingStep(new List<CColumn>());
                case SHistoryStep history:
                    return History(history);
                case SInitialMappingStep initialMapping:
                    // Unlike the plain mapping case, the step's input schema is passed along so
                    // the definition also lists the incoming columns.
                    return InitialMapping(initialMapping, step.InputSchema);
                case SInitialPassThroughStep _:
                    // A pass-through step has no settings of its own, so its definition is exactly
                    // the input schema's columns, each converted by ColumnSerializer.
                    return new CInitialPassThroughStep(step.InputSchema.Columns.Select(ColumnSerializer.SerializedColumn).ToList());
                case SMappingStep mapping:
                    return Mapping(mapping);
                // A REST step becomes an external lookup definition that carries no settings.
                case SRestStep _:
                    return new CExternalLookupStep();
                case SSqlStep sql:
                    return Sql(sql);
                case SUnionStep union:
                    return Union(union);
                case SUnpivotStep unpivot:
                    return Unpivot(unpivot);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private static CAggregateStep Aggregate(SAggregateStep aggregate)
        {
            // Each aggregation keeps its column id, aggregation type and column options. The
            // Select is deferred and only runs at the ToList call below.
            var aggregations = aggregate.AggregateSettings.Aggregations.Select(a =>
                    new CAggregation(a.ColumnId.Value, a.AggregationType, ColumnUpdateOptionsSerializer.SerializedColumnUpdateOptions(a.Options))
                );

            // The template, the aggregation list and the row count column are always filled. The
            // row count column is rebuilt from its id, name and data type. The primary key
            // settings go through Safe with a lambda that builds a CPrimaryKeyAggregation from the
            // same three parts.
            return new CAggregateStep(
                    aggregate.AggregateSettings.Template,
                    aggregations.ToList(),
                    new CRowCountAggregation(
                        aggregate.AggregateSettings.RowCountSettings.ColumnId.Value,
                        DatabaseObjectNameSerialization.SerializedDatabaseObjectName(aggregate.AggregateSettings.RowCountSettings.Name),
                        DataTypeSerialization.SerializedDataType(aggregate.AggregateSettings.RowCountSettings.DataType)),
                    aggregate.AggregateSettings.PrimaryKeySettings.Safe(pk => new CPrimaryKeyAggregation(
                        pk.ColumnId.Value,
                        DatabaseObjectNameSerialization.SerializedDatabaseObjectName(pk.Name),
                        DataTypeSerialization.SerializedDataType(pk.DataType)))
                );
        }

        /// <summary>
        /// Splits the history step into its tracking settings and its reporting settings, each
        /// built by the helper below.
        /// </summary>
        private static CHistoryStep History(SHistoryStep history)
        {
            return new CHistoryStep(
                HistorySettings(history.HistorySettings),
                ReportingSettings(history.HistoryReportingSettings));
        }

        /// <summary>
        /// Builds five fixed bookkeeping columns (revision, revision start, revision end,
        /// is-current, duration) the same way: the column id plus options made from that column's
        /// name and data type. Tracked columns instead use the overload that takes their existing
        /// options.
        /// </summary>
        private static CHistorySettings HistorySettings(SHistorySettings settings)
        {
            var revisionColumn = new CColumn(settings.RevisionColumnSettings.ColumnId.Value, ColumnUpdateOptionsSerializer.SerializedColumnUpdateOptions(settings.RevisionColumnSettings.Name, settings.RevisionColumnSettings.DataType));
            var revisionStartColumn = new CColumn(settings.RevisionStartColumnSettings.ColumnId.Value, ColumnUpdateOptionsSerializer.SerializedColumnUpdateOptions(settings.RevisionStartColumnSettings.Name, settings.RevisionStartColumnSettings.DataType));
            var revisionEndColumn = new CColumn(settings.RevisionEndColumnSettings.ColumnId.Value, ColumnUpdateOptionsSerializer.SerializedColumnUpdateOptions(settings.RevisionEndColumnSettings.Name, settings.RevisionEndColumnSettings.DataType));
            var isCurrentColumn = new CColumn(settings.IsCurrentColumnSettings.ColumnId.Value, ColumnUpdateOptionsSerializer.SerializedColumnUpdateOptions(settings.IsCurrentColumnSettings.Name, settings.IsCurrentColumnSettings.DataType));
            var durationColumn = new CColumn(settings.DurationColumnSettings.ColumnId.Value, ColumnUpdateOptionsSerializer.SerializedColumnUpdateOptions(settings.DurationColumnSettings.Name, settings.DurationColumnSettings.DataType));
            // Each tracked input column keeps its own options together with the tracking type
            // chosen for it.
            var columnTrackingTypes = settings.ColumnTrackingTypes.Select(c =>
                    new CColumnTrackingTypes(c.ColumnId.Value, ColumnUpdateOptionsSerializer.SerializedColumnUpdateOptions(c.Options), c.TrackingType)
                )
                .ToList();
            return new CHistorySettings(
                revisionColumnSettings: revisionColumn,
                revisionStartColumnSettings: revisionStartColumn,
                revisionEndColumnSetting: revisionEndColumn,
                isCurrentColumnSettings: isCurrentColumn,
                durationColumnSettings: durationColumn,
                columnTrackingTypes: columnTrackingTypes);
        }

        /// <summary>
        /// The reporting format decides which optional columns are filled, and the others stay
        /// null. For example, ValuesCompensated fills the compensating and revision-date columns,
        /// Snapshots fills only the snapshot-date column, Results fills only the revision-date
        /// column, and any other format leaves all three null.
        /// </summary>
        private static CHistoryReportingSettings ReportingSettings(SHistoryReportingSettings settings)
        {
            // The compensating column's settings are read only when the format is
            // ValuesCompensated.
            var compensatingColumn = settings.ReportingFormat == SHistoryReportingFormat.ValuesCompensated
                ? new CColumn(settings.CompensatingColumnSettings.ColumnId.Value, ColumnUpdateOptionsSerializer.SerializedColumnUpdateOptions(settings.CompensatingColumnSettings.Name, settings.CompensatingColumnSettings.DataType))
                : null;
            // The snapshot-date column also records the id of its date relationship, taken from
            // DateRelationship.Id.
            var snapshotDateColumn = settings.ReportingFormat == SHistoryReportingFormat.Snapshots
                ? new CHistorySnapshotDateColumnSettings(settings.SnapshotDateColumnSettings.ColumnId.Value, DatabaseObjectNameSerialization.SerializedDatabaseObjectName(settings.SnapshotDateColumnSettings.Name), settings.SnapshotDateColumnSettings.DateRelationship.Id)
                : null;
            // The revision-date column is shared by two formats, Results and ValuesCompensated, so
            // either one reads RevisionDateColumnSettings.
            var revisionDateColumn = settings.ReportingFormat == SHistoryReportingFormat.Results || settings.ReportingFormat == SHistoryReportingFormat.ValuesCompensated
                ? new CHistoryRevisionDateColumnSettings(settings.RevisionDateColumnSettings.ColumnId.Value, DatabaseObjectNameSerialization.SerializedDatabaseObjectName(settings.RevisionDateColumnSettings.Name))
                : null;
            return new CHistoryReportingSettings(
                settings.ReportingFormat,
                compensatingColumn,
                snapshotDateColumn,
                revisionDateColumn);
        }

        /// <summary>
        /// Same column mapping as Mapping, plus the input schema passed in from the caller, which
        /// converts each schema column with ColumnSerializer.
        /// </summary>
        private static CInitialMappingStep InitialMapping(SInitialMappingStep initialMapping, SPipelineTableSchema inputSchema)
        {
            var columnMappings = initialMapping.ColumnMapping.Options
                .Select(m => new CColumn(m.ColumnId.Value, ColumnUpdateOptionsSerializer.SerializedColumnUpdateOptions(m.Options)));
            return new CInitialMappingStep(
                columnMappings: columnMappings.ToList(),
                inputSchema: inputSchema.Columns.Select(ColumnSerializer.SerializedColumn).ToList()
                );
        }

        /// <summary>
        /// Each mapping option becomes a column made from its id and its converted options, kept in
        /// the option list's order.
        /// </summary>
        private static CMappingStep Mapping(SMappingStep mapping)
        {
            var columnMappings = mapping.ColumnMapping.Options
                .Select(m => new CColumn(m.ColumnId.Value, ColumnUpdateOptionsSerializer.SerializedColumnUpdateOptions(m.Options)));
            return new CMappingStep(
                columnMappings: columnMappings.ToList()
                );
        }

        /// <summary>
        /// The validation message is dropped (set to null) when the expression status is Execute
        /// and kept for every other status. The cast requires the statement to be an SSqlStatement,
        /// and any other type throws InvalidCastException.
        /// </summary>
        static CSqlStep Sql(SSqlStep sql)
        {
            return new CSqlStep(
                expressionStatus: sql.SqlStatementSettings.ExpressionStatus,
                validationMessage: sql.SqlStatementSettings.ExpressionStatus == SSqlExpressionStatus.Execute ? null : sql.SqlStatementSettings.ValidationMessage,
                columnOptions: sql.SqlStatementSettings.ColumnOptions.Select(ColumnSerializer.SerializedColumn).ToList(),
                outputSchema: sql.SqlStatementSettings.OutputSchema.Columns.Select(ColumnSerializer.SerializedColumn).ToList(),
                sql: ((SSqlStatement)sql.SqlStatementSettings.SqlStatement).Statement
            );
        }

        /// <summary>
        /// unionWith is the DomainId of the other pipeline's resource id. Each mapping is converted
        /// according to which side or sides of the union it has a column on.
        /// </summary>
        private static CUnionStep Union(SUnionStep union)
        {
            return new CUnionStep(
                unionWith: union.UnionSettings.UnionPipelineResourceId.DomainId,
                unionMappings: union.UnionSettings.Mappings.Select(m =>
                {
                    // A mapping of any other type, or a null one, throws
                    // ArgumentOutOfRangeException.
                    switch (m)
                    {
                        case SBothSideUnionMapping both:
                            return new CBothSideUnionMapping(
                                both.InColumnId.Value,
                                both.UnionColumnId.Value,
                                DataTypeSerialization.SerializedDataType(both.UnionColumnDataType), 
                                ColumnUpdateOptionsSerializer.SerializedColumnUpdateOptions(both.Options));
                        case SHostSideOnlyUnionMapping hostSideOnly:
                            // The cast to CUnionMapping gives the lambda's return expressions a
                            // common type, so Select yields CUnionMapping items. Without it, the
                            // three concrete mapping types would leave the lambda with no
                            // inferable return type.
                            return new CHostSideOnlyUnionMapping(
                                hostSideOnly.InColumnId.Value, 
                                ColumnUpdateOptionsSerializer.SerializedColumnUpdateOptions(hostSideOnly.Options)) as CUnionMapping;
                        case SUnionSideOnlyUnionMapping unionSideOnly:
                            // A column that exists only on the union side has no host column, so
                            // it carries its own name and data type instead of update options.
                            return new CUnionSideOnlyUnionMapping(
                                unionSideOnly.UnionColumnId.Value,
                                DatabaseObjectNameSerialization.SerializedDatabaseObjectName(unionSideOnly.Name),
                                DataTypeSerialization.SerializedDataType(unionSideOnly.DataType));
                        default:
                            throw new ArgumentOutOfRangeException(nameof(m));
                    }
                }).ToList()
            );
        }

        /// <summary>
        /// Each unpivoted input column records the pivot key value it becomes and the id of the
        /// measure column its values go into. Pass-through columns keep their options, while
        /// measure columns and the single pivot column are rebuilt from their name and data type.
        /// </summary>
        private static CUnpivotStep Unpivot(SUnpivotStep unpivot)
        {
            return new CUnpivotStep(
                unpivotSettings: unpivot.UnpivotSettings.UnpivotColumnSettings.Select(c =>
                        new CUnpivotColumnSettings(
                            columnId: c.InputColumnId.Value, 
                            columnValue: c.PivotKeyValue, 
                            measureColumnId: c.MeasureColumn.ColumnId.Value)
                    ).ToList(),
                passThroughSettings: unpivot.UnpivotSettings.PassThroughColumnSettings.Select(c =>
                        new CPassThroughColumnSettings(
                            columnId: c.ColumnId.Value,
                            columnOptions: ColumnUpdateOptionsSerializer.SerializedColumnUpdateOptions(c.Options))
                    ).ToList(),
                measureSettings: unpivot.UnpivotSettings.MeasureColumnSettings.Select(c =>
                        new CColumn(
                            columnId: c.ColumnId.Value,
                            columnOptions: ColumnUpdateOptionsSerializer.SerializedColumnUpdateOptions(c.Name, c.DataType))
                    ).ToList(),
                pivotSettings: new CColumn(columnId: unpivot.UnpivotSettings.PivotColumnSettings.ColumnId.Value, 
                    columnOptions: ColumnUpdateOptionsSerializer.SerializedColumnUpdateOptions(unpivot.UnpivotSettings.PivotColumnSettings.Name, unpivot.UnpivotSettings.PivotColumnSettings.DataType))
            );
        }
    }
}
