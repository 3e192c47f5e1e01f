/*
 * Builds an extra loader filter that limits a date column to the model-wide global date range.
 * GetGlobalFilter needs the model's global date filter and the pipeline loader's own global date
 * filter settings to both be enabled. It then finds the date column in one of two ways: from the
 * pipeline's default relationship to a date pipeline, or from an explicitly chosen source column.
 * It turns the start and end dates into inclusive comparison clauses, with their values serialized
 * by the timestamp converter. When any step finds nothing, it returns null instead of a group, so
 * callers get either a usable filter or none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter
{
    /// <summary>
    /// Provides options for a loader to load from a dataset filtered by a global date filter.
    /// </summary>
    [SingleInstance(As = [typeof(IGlobalDateFilterProvider)])]
    public class GlobalDateFilterProvider : IGlobalDateFilterProvider
    {
        private readonly IDateTimeTimestampValueConverter _dateTimeTimestampValueConverter;
        private readonly IPipelineTypeJudge _pipelineTypeJudge;
        private readonly IGlobalDateFilterSettingsProvider _globalDateFilterSettingsProvider;

        /// <summary>
        /// Initializes a <see cref="GlobalDateFilterProvider"/>.
        /// </summary>
        public GlobalDateFilterProvider(IDateTimeTimestampValueConverter dateTimeTimestampValueConverter,
            IPipelineTypeJudge pipelineTypeJudge,
            IGlobalDateFilterSettingsProvider globalDateFilterSettingsProvider)
        {
            _dateTimeTimestampValueConverter = dateTimeTimestampValueConverter;
            _pipelineTypeJudge = pipelineTypeJudge;
            _globalDateFilterSettingsProvider = globalDateFilterSettingsProvider;
        }

        /// <inheritdoc />
        public IMutableClauseGroup<LoaderClause>? GetGlobalFilter(IReadOnlyModel model, IPipeline pipeline)
        {
            var globalDateFilterSettings = _globalDateFilterSettingsProvider.GetGlobalDateFilterSettings(model);
            var globalDateFilterLoadSettings = GetGlobalDateFilterSettings(pipeline);

            // A null settings object counts as disabled, because comparing against true fails for
            // null.
            if (globalDateFilterSettings?.Enabled == true && globalDateFilterLoadSettings?.IsEnabled == true)
            {
                var filterColumn = GetDateFilterColumn(pipeline, globalDateFilterLoadSettings);

                if (filterColumn != null)
                {
                    var clauses = GetFilterClauses(globalDateFilterSettings, filterColumn)
                        .ToArray();

                    // When neither a start nor an end date is set, no clauses come back, and the
                    // method returns null rather than an empty group.
                    if (clauses is not null && clauses.Any())
                    {
                        // Each call creates a new group id, so two calls never return the same
                        // group id.
                        return new ClauseGroup<LoaderClause>(Guid.NewGuid(), clauses);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Only table-source and query-source loaders carry global date filter settings; the other
        /// loader kinds return null, which disables the global filter for them.
        /// </summary>
        private static LoaderGlobalDateFilterSettings? GetGlobalDateFilterSettings(IPipeline pipeline)
        {
            return pipeline.Loader.Match<LoaderGlobalDateFilterSettings?>(
                (IFromDataSourceTableLoader dataSourceTableLoader) => dataSourceTableLoader.GlobalDateFilterSettings,
                (IFromDataSourceQueryLoader dataSourceQueryLoader) => dataSourceQueryLoader.GlobalDateFilterSettings,
                (IFromDateSettingsLoader dateSettingsLoader) => null,
                (IFromDataEntryLoader dataEntryLoader) => null,
                (IFromPipelineLoader pipelineLoader) => null,
                (IFromWarehouseQueryLoader warehouseQueryLoader) => null
            );
        }

        /// <summary>
        /// Lazy iterator that yields zero, one or two clauses, for example a single
        /// GreaterThanOrEqual clause when only StartDate is set. Both bounds are inclusive. Each
        /// clause filters on the column's database name.
        /// </summary>
        private IEnumerable<LoaderClause> GetFilterClauses(GlobalDateFilterSettings globalDateFilterSettings,
            IColumn filterColumn)
        {
            if (globalDateFilterSettings.StartDate.HasValue)
            {
                var dateTime = ConvertToDateTime(globalDateFilterSettings.StartDate.Value);

                yield return new LoaderClause(Guid.NewGuid())
                {
                    ColumnName = filterColumn.Name.Database,
                    Operator = OperatorType.GreaterThanOrEqual,
                    ValueExpression = new LiteralLoaderClauseExpression(_dateTimeTimestampValueConverter
                        .ToSerializedValue(dateTime)),
                };
            }

            if (globalDateFilterSettings.EndDate.HasValue)
            {
                var dateTime = ConvertToDateTime(globalDateFilterSettings.EndDate.Value);

                yield return new LoaderClause(Guid.NewGuid())
                {
                    ColumnName = filterColumn.Name.Database,
                    Operator = OperatorType.LessThanOrEqual,
                    ValueExpression = new LiteralLoaderClauseExpression(_dateTimeTimestampValueConverter
                        .ToSerializedValue(dateTime))
                };
            }
        }

        /// <summary>
        /// Uses the relationship-derived column when DeriveFromRelationships is set, even if
        /// DateColumn is also filled in. Otherwise it falls back to the explicit DateColumn.
        /// </summary>
        private IColumn? GetDateFilterColumn(IPipeline pipeline,
            LoaderGlobalDateFilterSettings loaderGlobalDateFilterSettings)
        {
            if (loaderGlobalDateFilterSettings.DeriveFromRelationships)
            {
                // Takes the first local column of the first qualifying relationship, so the order
                // of AllRelationships decides which column wins when there are several.
                // FirstOrDefault gives null when no relationship qualifies.
                var columnId = pipeline.AllRelationships
                    .Where(IsDefaultDatePipelineRelationship)
                    .SelectMany(r => r.LocalColumns())
                    .Select(c => c.ColumnId)
                    .FirstOrDefault();

                if (columnId == null)
                {
                    return null;
                }

                // The lookup may return null, which is why the parent check below uses a
                // null-conditional.
                var loaderColumn = pipeline.Schema[columnId];

                // Load from Source columns to maximize chance of filter column being available even when some presentation
                // columns may be deleted via settings.
                if (loaderColumn?.ParentColumnId != null)
                {
                    loaderColumn = pipeline.Loader.SourceSchema[loaderColumn.ParentColumnId];
                }

                return loaderColumn;
            }
            else if (loaderGlobalDateFilterSettings.DateColumn != null)
            {
                // The explicit column id is looked up directly in the loader's source schema, so
                // it may return null when that column no longer exists.
                return pipeline.Loader.SourceSchema[loaderGlobalDateFilterSettings.DateColumn];
            }

            return null;
        }

        /// <summary>
        /// A relationship qualifies only when its primary key resolves, that key belongs to a date
        /// pipeline, and the relationship is flagged as the default.
        /// </summary>
        private bool IsDefaultDatePipelineRelationship(IRelationship relationship)
        {
            var primaryKeyColumn = RelationshipExtensions.ResolvePrimaryKey(relationship);

            return primaryKeyColumn is not null
                   && _pipelineTypeJudge.IsDatePipeline(primaryKeyColumn)
                   && relationship.IsDefaultRelationship;
        }

        /// <summary>
        /// Gives midnight of that calendar day with DateTimeKind.Unspecified. This makes an end
        /// date compare as less than or equal to midnight, not the end of the day.
        /// </summary>
        private static DateTime ConvertToDateTime(NodaTime.LocalDate localDate)
        {
            return new DateTime(localDate.Year, localDate.Month, localDate.Day);
        }
    }
}
