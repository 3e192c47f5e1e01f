/*
 * Builds SQL join constraints between a foreign-key table and a primary-key table.
 * CreateConstraint equates one mapped column pair. CreateInferredHistoryMappingConstraint finds
 * the primary-key history revision that matches a date or datetime column on the foreign-key side.
 * It derives a date form and a datetime form of that column, then lets the history step's
 * reporting settings choose which constraints to AND together. The reporting time zone comes from
 * a model parameter read through the parameter resolver.
 */
using System;
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;
using ObmeDor.SqlGraph.Expressions;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup
{
    [SingleInstance(As: new []{typeof(IRelationshipJoinConstraintBuilder)})]
    public class RelationshipJoinConstraintBuilder : IRelationshipJoinConstraintBuilder
    {
        public IConstraint CreateConstraint(ICubeRelationshipMapping mapping, IPipelineTableSchema fkSchema, IPipelineTableSchema pkSchema, ISelectSource fkTable, ISelectSource pkTable)
        {
            // Each column is resolved against its own schema; a missing one throws
            // InvalidOperationException naming the mapped column, so no join is built on a column
            // that cannot be found.
            var fkColumn = mapping.ForeignKey.Resolve(fkSchema);
            if (fkColumn == null)
            {
                throw new InvalidOperationException(string.Format("Foreign key for join \"{0}\" could not be found",
                    mapping.ForeignKey.Name));
            }

            IColumn pkColumn = mapping.PrimaryKey.Resolve(pkSchema);
            if (pkColumn == null)
            {
                throw new InvalidOperationException(string.Format("Primary key for join \"{0}\" could not be found",
                    mapping.PrimaryKey.Name));
            }

            // Each column is qualified by its own table source, giving fk = pk.
            return new QTwoExpressionConstraint(new QColumn(fkColumn.Name.Database) { Table = fkTable }, ConstraintOperator.Equal, new QColumn(pkColumn.Name.Database) { Table = pkTable });
        }

        public IConstraint CreateInferredHistoryMappingConstraint(ICubeRelationship relationship, IPipelineTableSchema fkSchema, IPipelineTableSchema pkSchema, ISelectSource fkTable, ISelectSource pkTable, IHistoryStep pkHistoryStep, IParameterResolver parameterResolver)
        {
            // A relationship with no inference column also reaches the throw, and string.Format
            // writes its null name as empty text.
            var inferenceColumn = relationship.HistoryRevisionInferenceColumn?.Resolve(fkSchema);
            if (inferenceColumn == null)
            {
                throw new InvalidOperationException(string.Format("Inference column for join \"{0}\" could not be found", relationship.HistoryRevisionInferenceColumn?.Name));
            }

            var inferenceDateOrDateTime = new QColumn(inferenceColumn.Name.Database) { DataType = inferenceColumn.DataType.ToSqlDataType(), Table = fkTable };
            // A datetime column is cast to a date in the reporting time zone, while a date column
            // is used unchanged.
            IExpression inferenceDate = inferenceDateOrDateTime.DataType is SqlDateTimeDataType ? CastDateTimeColumnToDateInReportingTimezone(inferenceDateOrDateTime, parameterResolver) : inferenceDateOrDateTime;
            // For the datetime form, a date D becomes D plus one day cast to a datetime. A
            // warehouse created or modified time column is used as is, and any other datetime goes
            // through ConvertToUtc.
            IExpression inferenceDateTime = !(inferenceDateOrDateTime.DataType is SqlDateTimeDataType) ? GetUtcDateTimeForEndOfDay(inferenceDateOrDateTime) : IsIncrementalLoadColumn(inferenceColumn) ? inferenceDateOrDateTime : ConvertToUtc(inferenceDateOrDateTime, parameterResolver);
            // Scd settings give only the revision constraint. Compensating settings add
            // IsCompensating = 1 on the primary-key side when that column is configured.
            // Snapshotting settings with a snapshot date column match that column to the inference
            // date alone and skip the revision test; without one they fall back to the revision
            // constraint.
            return new QCompositeConstraint(pkHistoryStep.ReportingSettings.Match<IReadOnlyList<IConstraint>>(
                scdSettings => new[] { CreateRevisionConstraint(pkSchema, pkTable, pkHistoryStep, inferenceDateTime) },
                compensatingSettings =>
                {
                    // Without a compensating column only the revision constraint applies.
                    if (compensatingSettings.CompensatingColumnSettings is null)
                    {
                        return new IConstraint[] { CreateRevisionConstraint(pkSchema, pkTable, pkHistoryStep, inferenceDateTime) };
                    }

                    var isCompensatingRevisionColumn = new QColumn(pkSchema[compensatingSettings.CompensatingColumnSettings.OutputColumnId].Name.Database) { Table = pkTable };
                    return new IConstraint[] { CreateRevisionConstraint(pkSchema, pkTable, pkHistoryStep, inferenceDateTime), new QTwoExpressionConstraint(isCompensatingRevisionColumn, ConstraintOperator.Equal, new QLiteral(new SqlIntegerDataType(), 1)) };
                },
                snapshottingSettings => snapshottingSettings.SnapshotDateColumnSettings is null
                    ? new IConstraint[] { CreateRevisionConstraint(pkSchema, pkTable, pkHistoryStep, inferenceDateTime) }
                    : new IConstraint[] { new QTwoExpressionConstraint(new QColumn(pkSchema[snapshottingSettings.SnapshotDateColumnSettings.OutputColumnId].Name.Database) { Table = pkTable }, ConstraintOperator.Equal, inferenceDate) }
            ), CompositeConstraintOperator.And);
        }
        
        // Matches a revision when start <= t and either t <= end or end is null, or else revision
        // 1 when t <= its start. Example: revision 1 spans S1 to E1 and revision 2 starts at S2
        // with no end. Then t before S1 joins revision 1 through the second branch, t between S1
        // and E1 joins revision 1, and t after S2 joins revision 2 through its null end.
        private static QCompositeConstraint CreateRevisionConstraint(IPipelineTableSchema pkSchema, ISelectSource pkTable, IHistoryStep pkHistoryStep, IExpression inferenceDateTime)
        {
            var pkRevisionColumn = new QColumn(pkSchema[pkHistoryStep.HistorySettings.RevisionColumnSettings.OutputColumnId]?.Name.Database) { Table = pkTable };
            var pkRevisionStartColumn = new QColumn(pkSchema[pkHistoryStep.HistorySettings.RevisionStartColumnSettings.OutputColumnId].Name.Database) { Table = pkTable };
            var pkRevisionEndColumn = new QColumn(pkSchema[pkHistoryStep.HistorySettings.RevisionEndColumnSettings.OutputColumnId].Name.Database) { Table = pkTable };
            var firstRevisionConstraint = new QCompositeConstraint(new[] { new QTwoExpressionConstraint(inferenceDateTime, ConstraintOperator.LessThanOrEqual, pkRevisionStartColumn), new QTwoExpressionConstraint(pkRevisionColumn, ConstraintOperator.Equal, new QLiteral(new SqlIntegerDataType(), 1)) }, CompositeConstraintOperator.And);
            var subsequentRevisionConstraint =
                new QCompositeConstraint(
                    new IConstraint[]
                    {
                        new QTwoExpressionConstraint(inferenceDateTime, ConstraintOperator.GreaterThanOrEqual,
                            pkRevisionStartColumn),
                        new QCompositeConstraint(new IConstraint[]
                        {
                            new QTwoExpressionConstraint(inferenceDateTime, ConstraintOperator.LessThanOrEqual,
                                pkRevisionEndColumn),
                            new QNullConstraint(pkRevisionEndColumn, NullConstraintOperator.Null)
                        }, CompositeConstraintOperator.Or)
                    }, CompositeConstraintOperator.And);
            // The two tests are ORed, so a time earlier than every revision still finds revision 1
            // instead of no row.
            return new QCompositeConstraint(new[] { subsequentRevisionConstraint, firstRevisionConstraint }, CompositeConstraintOperator.Or);
        }

        private static QCast CastDateTimeColumnToDateInReportingTimezone(IExpression dateTimeColumn, IParameterResolver parameterResolver)
        {
            // A column with no time zone is cast straight to a date, and the reporting time zone
            // parameter is not read.
            var dateTimeDataType = dateTimeColumn.DataType as SqlDateTimeDataType;
            var dateTimeZoneId = dateTimeDataType?.TimeZoneId;
            return new QCast(dateTimeZoneId == null ? dateTimeColumn : new QTimeZoneConversionExpression(dateTimeColumn, dateTimeZoneId, GetReportingTimezone(parameterResolver)), new SqlDateDataType());
        }

        private static IExpression ConvertToUtc(IExpression dateTimeColumn, IParameterResolver parameterResolver)
        {
            var dateTimeDataType = dateTimeColumn.DataType as SqlDateTimeDataType;
            // A column without its own zone is taken to be in the reporting time zone; only then
            // is the parameter read.
            string dateTimeZoneId = dateTimeDataType?.TimeZoneId ?? GetReportingTimezone(parameterResolver);
            // Look, if they're in UTC, don't convert it.
            return dateTimeZoneId == TimeZoneInfo.Utc.Id ? dateTimeColumn : new QTimeZoneConversionExpression(dateTimeColumn, dateTimeZoneId, TimeZoneInfo.Utc.Id);
        }

        private static string GetReportingTimezone(IParameterResolver parameterResolver)
        {
            // OrThrow supplies an InvalidOperationException for when the model time zone parameter
            // does not resolve.
            return parameterResolver.Resolve(new ParameterName(ModelParameterNames_NonLocal.TimeZone)).Select(p => p.Value).OrThrow(new InvalidOperationException("Model time zone parameter not found"));
        }

        private static QCast GetUtcDateTimeForEndOfDay(IExpression dateColumn)
        {
            // Adds one day to the date and casts the result to a datetime whose time zone argument
            // is null.
            return new QCast(new QDateAdd(dateColumn, new QLiteral(new SqlIntegerDataType(), 1), DateAddUnits.Day), new SqlDateTimeDataType(null));
        }

        private static bool IsIncrementalLoadColumn(IColumn column)
        {
            // Columns matching either warehouse time check skip the UTC conversion in the datetime
            // form of the inference column.
            return WarehouseIncrementalLoadSchema.IsWarehouseCreatedTimeColumn(column) || WarehouseIncrementalLoadSchema.IsWarehouseModifiedTimeColumn(column);
        }
    }
}
