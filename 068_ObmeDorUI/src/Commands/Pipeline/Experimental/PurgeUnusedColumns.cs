/*
 * Removes columns of one pipeline that nothing in the model still needs, then removes its unused
 * relationships, and repeats until a pass changes nothing. Each pass gathers the reasons a column
 * is still in use, keyed by column id. These reasons come from this pipeline and from every
 * pipeline in the model. A column with no reason leaves the loader's column selection or the step
 * settings that define it. A source incremental column kept by that reason alone is unmapped from
 * the initial step. SQL steps are then re-applied with removals cascaded, and each kept column is
 * logged with its reasons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Query;
using Pelvazo.Text;

namespace ObmeDor.UI.Commands.Pipeline.Experimental
{
    public partial class PurgeUnusedColumns : IPurgeUnusedColumns
    {
        /// <summary>
        /// Gives the whole model, whose pipelines are scanned for lookups, relationships, unions,
        /// calculations and SQL steps that point at the pipeline being purged.
        /// </summary>
        private readonly IReadOnlyModel _model;
        private readonly IChangeColumnSelectionUpdater _changeColumnSelectionUpdater;
        /// <summary>
        /// Does the removal from a step's settings in RemoveColumns and the unmapping of
        /// incremental columns from the initial step.
        /// </summary>
        private readonly IRemoveColumnsCascader _removeColumns;
        private readonly ISqlStepExpressionApplier _expressionApplier;
        /// <summary>
        /// Used only in ApplySqlSteps, after a SQL step is re-applied, to cascade the removed
        /// columns onward from that step.
        /// </summary>
        private readonly IRemoveColumnsStepCascader _removeColumnsCascader;
        /// <summary>
        /// Used by PurgeRelationships for cube relationships that stay in use.
        /// </summary>
        private readonly IConvertToFlexibleRelationshipUpdater _convertToFlexibleRelationship;
        /// <summary>
        /// Only RestStepColumns uses it, to learn which outputs a REST step maps.
        /// </summary>
        private readonly IRestSchemaProvider _restSchemaProvider;
        private readonly Serilog.ILogger _logger;

        public PurgeUnusedColumns(
            IReadOnlyModel model,
            IChangeColumnSelectionUpdater changeColumnSelectionUpdater,
            IRemoveColumnsCascader removeColumns,
            ISqlStepExpressionApplier expressionApplier,
            IRemoveColumnsStepCascader removeColumnsCascader,
            IConvertToFlexibleRelationshipUpdater convertToFlexibleRelationship,
            IRestSchemaProvider restSchemaProvider,
            Serilog.ILogger logger)
        {
            _model = model;
            _changeColumnSelectionUpdater = changeColumnSelectionUpdater;
            _removeColumns = removeColumns;
            _expressionApplier = expressionApplier;
            _removeColumnsCascader = removeColumnsCascader;
            _convertToFlexibleRelationship = convertToFlexibleRelationship;
            _restSchemaProvider = restSchemaProvider;
            _logger = logger;
        }

        /// <summary>
        /// Runs passes until one removes neither a column nor a relationship. Removing a column can
        /// leave a relationship unused, and removing a relationship can free its key columns, so
        /// each pass retries the columns still left. Example: asked for [A, B], pass one removes A
        /// and a relationship whose key column is B; pass two retries [B], which may now have no
        /// reason left. Each further pass follows one that removed a requested column from the list
        /// or removed a relationship.
        /// </summary>
        public async Task Purge(IPipeline pipeline, IReadOnlyList<ColumnId> columns)
        {
            var removedColumns = await PurgeColumns(pipeline, columns);

            if (removedColumns.Any())
            {
                // The remaining count is requested minus removed: 5 requested and 2 removed logs 2
                // and 3.
                _logger.Debug("Removed {RemovedColumns} columns; {Remaining} columns were not removed", removedColumns.Count, columns.Count - removedColumns.Count);
            }

            // Runs even when no column was removed, so unused relationships go on the first pass.
            var removedRelationships = PurgeRelationships(pipeline);

            if (removedRelationships.Any())
            {
                _logger.Debug("Removed {RemovedRelationships} relationships", removedRelationships.Count);
            }

            if (removedColumns.Any() || removedRelationships.Any())
            {
                // Removed and unmapped ids are both dropped from the next pass, so an unmapped
                // incremental column is not tried again.
                await Purge(
                    pipeline,
                    columns.Except(removedColumns).ToArray());
            }
        }

        /// <summary>
        /// Returns the ids taken out of step or loader settings plus the incremental ids unmapped
        /// from the initial step; every returned id comes from the requested list.
        /// </summary>
        private async Task<IReadOnlyList<ColumnId>> PurgeColumns(IPipeline pipeline, IReadOnlyList<ColumnId> columns)
        {
            // An empty request skips the schema reads and the model-wide scans.
            if (columns.None())
            {
                return Array.Empty<ColumnId>();
            }

            var pipelineSchema = pipeline.Schema;
            // Materialized once because it feeds both the reason dictionary and the unmapping
            // filter below.
            var incrementalColumns = IncrementalColumns(pipeline).ToArray();

            // Groups every reason by column id and drops repeated reasons. Example: a column that
            // is the fk of two relationships and also a staging key ends with two distinct
            // reasons. Incremental columns are added by id, so every one of them has an entry and
            // the indexer used below cannot miss.
            var usedColumns = UsedColumns(pipeline, pipelineSchema)
                .Select(c => (column: c.column.Id, c.because))
                .Concat(incrementalColumns)
                .ToLookup(c => c.column, c => c.because)
                .ToDictionary(g => g.Key, g => g.Distinct().ToArray());

            // Only columns with no reason at all are candidates; an incremental column always has
            // one, so it is never a candidate here.
            var removableColumns = columns.Where(c => !usedColumns.ContainsKey(c)).ToArray();

            // RemoveColumns is a lazy iterator whose removals happen as it is enumerated; ToArray
            // runs it to the end once, before anything reads the result.
            var removedColumns = RemoveColumns(pipeline, removableColumns).ToArray();

            // Picks requested columns that are the source incremental column and whose reason
            // array passes IsSingular; these are unmapped rather than removed.
            var unusedColumns = columns
                .Where(c => incrementalColumns.Any(i => c == i.column))
                .Where(c => usedColumns[c].IsSingular())
                .ToArray();

            UnmapColumnsOnInitialStep(unusedColumns, pipeline);

            var columnsRemovedOrUnmapped = removedColumns.Concat(unusedColumns).ToArray();

            // Candidates that neither the column selection nor any step setting owned stay in the
            // pipeline and are only logged, by display name when the schema still holds them and
            // by raw id otherwise.
            foreach (var column in removableColumns.Except(columnsRemovedOrUnmapped))
            {
                _logger.Debug("Not sure how to remove unused column {Column}", pipelineSchema[column]?.Name.Display.Value ?? column.Value);
            }

            if (columnsRemovedOrUnmapped.Any())
            {
                // Only runs when a column was removed or unmapped.
                await ApplySqlSteps(pipeline, columnsRemovedOrUnmapped);
            }

            // Every requested column that had a reason is logged with those reasons, which
            // includes incremental columns unmapped above.
            foreach (var column in columns.Where(c => usedColumns.ContainsKey(c)))
            {
                _logger.Debug("{Column} was not removed because {Reasons}", pipelineSchema[column]?.Name.Display.Value ?? column.Value, usedColumns[column].Join(", "));
            }

            return columnsRemovedOrUnmapped;
        }

        /// <summary>
        /// Works on this pipeline's relationships only. A relationship counts as used when any
        /// lookup in any pipeline passes through it with this pipeline as provider. Unused flexible
        /// relationships are removed, and unused cube ones are removed unless IsCreatedInCube
        /// holds. Used cube ones not created in the cube are converted to flexible. Only removals
        /// are returned, so a conversion alone never starts another pass.
        /// </summary>
        private IReadOnlyList<RelationshipId> PurgeRelationships(IPipeline pipeline)
        {
            // A hash set of ids, so the many membership checks below are constant time.
            var usedRelationships = _model.AllPipelines.SelectMany(p => p.Steps).SelectMany(s => s.LookupTransformSettings.ColumnSettings).SelectMany(l => UsedRelationships(pipeline, l)).Select(r => r.Id).ToHashSet();

            var unusedFlexible = pipeline.FlexibleRelationships
                .Where(r => !usedRelationships.Contains(r.Id));

            var unusedCube = pipeline.CubeRelationships
                .Where(r => !usedRelationships.Contains(r.Id))
                .Where(r => !IsCreatedInCube(r, pipeline));

            // Materialized before the loop so the set is fixed before removal starts and the loop
            // does not enumerate the relationship collections RemoveRelationship changes.
            var unused = Enumerable.Empty<IRelationship>()
                .Concat(unusedFlexible)
                .Concat(unusedCube)
                .ToArray();

            foreach (var r in unused)
            {
                pipeline.RemoveRelationship(r.Id);
            }

            // Read after the removals; with the used filter it selects only cube relationships
            // that survived.
            var cubeRelationshipsToConvert = pipeline.CubeRelationships
                .Where(r => usedRelationships.Contains(r.Id))
                .Where(r => !IsCreatedInCube(r, pipeline))
                .ToArray();

            foreach (var r in cubeRelationshipsToConvert)
            {
                _convertToFlexibleRelationship.ConvertToFlexibleRelationship(r.Id);
            }

            return unused.Select(r => r.Id).ToArray();
        }

        /// <summary>
        /// True only when this pipeline has measure groups enabled and the primary key side
        /// resolves to a pipeline with dimension or measure group analytics. Example: the fk side
        /// has measure groups on and the pk side has only dimensions on, which gives true. With the
        /// fk side's measure groups off, the pk side is not even resolved.
        /// </summary>
        private static bool IsCreatedInCube(ICubeRelationship relationship, IPipeline fkPipeline)
        {
            if (!fkPipeline.Analytics.MeasureGroupEnabled)
            {
                return false;
            }

            var pkPipeline = relationship.ResolvePrimaryKey();
            return pkPipeline != null && (pkPipeline.Analytics.DimensionEnabled || pkPipeline.Analytics.MeasureGroupEnabled);
        }

        /// <summary>
        /// Keeps the hops of a lookup path whose relationship is provided by the given pipeline;
        /// hops whose relationship no longer resolves are dropped.
        /// </summary>
        private static IEnumerable<IRelationship> UsedRelationships(IPipeline pipeline, IHydratedLookupSettings lookup)
        {
            return lookup.LookupPath
                .Where(p => p.RelationshipReference.RelationshipProviderReference.Id == pipeline.Id)
                .Select(p => p.RelationshipReference.Resolve())
                .NotNull();
        }

        /// <summary>
        /// Yields every column of this pipeline that must stay, paired with a reason; a column can
        /// appear many times. The sequence is lazy and is enumerated once by PurgeColumns. Sources
        /// run from keys and attribute analytics through relationships on both ends, lookups,
        /// calculations and SQL steps here and elsewhere, and unions. They end with system columns,
        /// step-specific outputs and filter conditions.
        /// </summary>
        private IEnumerable<(IColumn column, string because)> UsedColumns(IPipeline pipeline, IPipelineTableSchema schema)
        {
            foreach (var key in KeyColumns(pipeline, schema))
            {
                yield return key;
            }

            foreach (var column in schema.Columns)
            {
                // Columns without analytics settings add nothing.
                var analytics = pipeline.Analytics.ColumnAnalytics.Get(column.Id);
                if (analytics != null)
                {
                    foreach (var c in AnalyticsColumns(column, analytics.AttributeAnalytics, schema))
                    {
                        yield return c;
                    }
                }
            }

            // Relationships owned by this pipeline keep their local fk columns.
            foreach (var relationship in pipeline.AllRelationships)
            {
                foreach (var column in LocalColumns(relationship, schema))
                {
                    yield return (column, because: "it is a relationship fk");
                }
            }

            // Relationships in any pipeline, this one included, whose primary key side is this
            // pipeline keep their remote columns, which resolve against this pipeline's schema.
            foreach (var relationship in _model.AllPipelines.SelectMany(p => p.AllRelationships))
            {
                if (RelatesToPipeline(relationship, pipeline))
                {
                    foreach (var column in RemoteColumns(relationship, schema))
                    {
                        yield return (column, because: "it is a relationship pk");
                    }
                }
            }

            foreach (var column in RemoteLookupColumns(pipeline, schema))
            {
                yield return (column, because: "it is looked up by another pipeline");
            }

            foreach (var column in CalculationColumns(pipeline))
            {
                yield return column;
            }

            foreach (var column in RemoteUnionColumns(pipeline, schema))
            {
                yield return (column, because: "it is used by a union step in another pipeline");
            }

            foreach (var column in RemoteCalculationColumns(pipeline, schema))
            {
                yield return column;
            }

            foreach (var column in SystemColumns(schema))
            {
                yield return column;
            }

            // Step-specific columns are checked for the steps of this pipeline only.
            foreach (var column in pipeline.Steps.SelectMany(StepColumns))
            {
                yield return column;
            }

            foreach (var column in FilterColumns(pipeline))
            {
                yield return (column, because: "it is part of a filter condition");
            }
        }

        /// <summary>
        /// Staging keys are resolved against the loader's staging schema, the other keys against
        /// the pipeline schema. Only the column id is used afterwards, and unresolved references
        /// are dropped.
        /// </summary>
        private static IEnumerable<(IColumn column, string because)> KeyColumns(IPipeline pipeline, IPipelineTableSchema schema)
        {
            var stagingSchema = pipeline.Loader.StagingSchema;

            // Maybe lets the single primary key reference join the additional key references as
            // one sequence.
            foreach (var column in pipeline.Loader.PrimaryKeyColumnReference.Maybe().Concat(pipeline.Loader.AdditionalKeyReferences).Select(r => r.Resolve(stagingSchema)).NotNull())
            {
                yield return (column, because: "it is a staging key");
            }

            if (pipeline.Analytics.PrimaryKeyColumnReference?.Resolve(schema) is { } primaryKey)
            {
                yield return (primaryKey, because: "it is the primary key");
            }

            foreach (var column in pipeline.Analytics.AdditionalKeys.Concat(pipeline.AdditionalWarehouseKeys).Select(k => k.Resolve(schema)).NotNull())
            {
                yield return (column, because: "it is an a warehouse key column");
            }
        }

        /// <summary>
        /// Combines the loader's filter with every step filter; of the six loader kinds, only the
        /// data source table and query loaders add filter columns here.
        /// </summary>
        private static IEnumerable<IColumn> FilterColumns(IPipeline pipeline)
        {
            foreach (var col in pipeline.Loader.Match<IEnumerable<IColumn>>(
                static dataSourceTableLoader => FilterColumns(dataSourceTableLoader),
                static dataSourceQueryLoader => FilterColumns(dataSourceQueryLoader),
                static dateSettingsLoader => Array.Empty<IColumn>(),
                static dataEntryLoader => Array.Empty<IColumn>(),
                static pipelineLoader => Array.Empty<IColumn>(),
                static warehouseQueryLoader => Array.Empty<IColumn>()))
            {
                yield return col;
            }

            foreach (var col in pipeline.Steps.SelectMany(FilterColumns))
            {
                yield return col;
            }
        }

        /// <summary>
        /// Steps without filter settings contribute nothing, and their schema is not read.
        /// </summary>
        private static IEnumerable<IColumn> FilterColumns(IStep step)
        {
            if (!step.FilterSettings.HasSettings)
            {
                return Array.Empty<IColumn>();
            }

            // References in the filter clauses are resolved against the step's own schema.
            var stepSchema = step.GetSchema();

            return step.FilterSettings.RootClauseGroup
                .Clauses()
                .SelectMany(c => ClauseFilterColumns(c))
                .Select(c => c.Resolve(stepSchema))
                .NotNull();
        }

        /// <summary>
        /// The loader filter's clauses name source columns: each name is looked up in the source
        /// table schema and its column taken from the loader's source schema. Names the source lacks
        /// are dropped.
        /// </summary>
        private static IEnumerable<IColumn> FilterColumns(IFromDataSourceLoader loader)
        {
            // Ids are built with the same generator that DataSourceIncrementalColumns uses, so
            // filter columns and incremental columns share one id form.
            var sourceSchema = loader.SourceSchema;

            return loader.FilterSettings.RootClauseGroup
                .Clauses()
                .SelectMany(LoaderClauseFilterColumnNames)
                .Select(name => loader.SourceTableSchema.GetColumn(name))
                .NotNull()
                .Select(column => sourceSchema[FromDataSourceLoaderColumnIdGenerator.GetColumnIdFromSourceColumn(column)])
                .NotNull();
        }

        /// <summary>
        /// A clause yields up to two names: the column it tests and, when its value is another
        /// column rather than a literal or parameter, that column's name.
        /// </summary>
        private static IEnumerable<string> LoaderClauseFilterColumnNames(LoaderClause clause)
        {
            if (clause.ColumnName != null)
            {
                yield return clause.ColumnName;
            }

            if (clause.ValueExpression?.Match(column => column.ColumnName, literal => null, parameter => null) is { } columnName)
            {
                yield return columnName;
            }
        }

        /// <summary>
        /// Same two-part rule as LoaderClauseFilterColumnNames, but with column references instead
        /// of names.
        /// </summary>
        private static IEnumerable<ILocalColumnReference> ClauseFilterColumns(Clause clause)
        {
            if (clause.Column != null)
            {
                yield return clause.Column;
            }

            if (clause.ValueExpression?.Match(column => column.Column, literal => null, parameter => null) is { } valueColumn)
            {
                yield return valueColumn;
            }
        }

        /// <summary>
        /// Disabled attribute analytics keep nothing. Name, order-by and additional key settings
        /// keep the column they point to, while a PropertyOf setting keeps the analysed column
        /// itself. Example: if column A names B as its name column and is a property of C, B and A
        /// are kept, and C is not kept by this rule.
        /// </summary>
        private static IEnumerable<(IColumn column, string because)> AnalyticsColumns(IColumn column, IAttributeAnalytics analytics, IPipelineTableSchema schema)
        {
            if (!analytics.Enabled)
            {
                yield break;
            }

            if (analytics.NameColumn?.Resolve(schema) is { } nameColumn)
            {
                yield return (nameColumn, because: "it is a name column of another column");
            }

            if (analytics.OrderByAttribute?.Resolve(schema) is { } orderByCol)
            {
                yield return (orderByCol, because: "it is the order by column of another column");
            }

            if (analytics.PropertyOf?.Resolve(schema) is not null)
            {
                yield return (column, because: "it is the property of another column");
            }

            var keys = analytics.AdditionalKeyColumns.Select(c => c.Resolve(schema)).NotNull();
            foreach (var key in keys)
            {
                yield return (key, because: "it is an additional key of another column");
            }
        }

        /// <summary>
        /// Unresolvable column references are skipped, so a relationship to a column that is gone
        /// adds nothing.
        /// </summary>
        private static IEnumerable<IColumn> LocalColumns(IRelationship relationship, IPipelineTableSchema schema)
        {
            return relationship.LocalColumns().Select(r => r.Resolve(schema)).NotNull();
        }

        private static IEnumerable<IColumn> RemoteColumns(IRelationship relationship, IPipelineTableSchema schema)
        {
            return relationship.RemoteColumns().Select(r => r.Resolve(schema)).NotNull();
        }

        /// <summary>
        /// Scans every step of every pipeline, this one included, for lookups that end on this
        /// pipeline.
        /// </summary>
        private IEnumerable<IColumn> RemoteLookupColumns(IPipeline thisPipeline, IPipelineTableSchema thisPipelineSchema)
        {
            return _model.AllPipelines.SelectMany(p => RemoteLookupColumns(p, thisPipeline, thisPipelineSchema));
        }

        private static IEnumerable<IColumn> RemoteLookupColumns(IPipeline pipeline, IPipeline thisPipeline, IPipelineTableSchema thisPipelineSchema)
        {
            return pipeline.Steps.SelectMany(s => RemoteLookupColumns(s, thisPipeline, thisPipelineSchema));
        }

        private static IEnumerable<IColumn> RemoteLookupColumns(IStep step, IPipeline thisPipeline, IPipelineTableSchema thisPipelineSchema)
        {
            if (step.LookupTransformSettings.ColumnSettings.None())
            {
                yield break;
            }

            foreach (var lookup in step.LookupTransformSettings.ColumnSettings)
            {
                // Only the last hop decides: a lookup that passes through this pipeline but ends
                // elsewhere keeps nothing here. The looked-up column is resolved against this
                // pipeline's schema.
                var lastRelationship = lookup.LookupPath.Last().RelationshipReference.Resolve();
                if (lastRelationship != null && RelatesToPipeline(lastRelationship, thisPipeline))
                {
                    var column = lookup.LookupColumn.Resolve(thisPipelineSchema);

                    if (column != null)
                    {
                        yield return column;
                    }
                }
            }
        }

        private static IEnumerable<(IColumn column, string because)> CalculationColumns(IPipeline pipeline)
        {
            return pipeline.Steps.SelectMany(CalculationColumns);
        }

        private static IEnumerable<(IColumn column, string because)> CalculationColumns(IStep step)
        {
            if (step.CalculationTransformSettings.ColumnSettings.None())
            {
                yield break;
            }

            // Inputs are resolved and name-matched against the step's pre-calculation schema.
            var stepSchema = step.GetPreCalculationSchema();

            // Database names can repeat, so the lookup maps one name to every column that carries
            // it.
            var columnLookup = stepSchema.Columns
                .ToLookup(c => c.Name.Database, c => c);

            foreach (var calculation in step.CalculationTransformSettings.ColumnSettings)
            {
                foreach (var columnAndReason in CalculationColumns(calculation, stepSchema, columnLookup, false))
                {
                    yield return columnAndReason;
                }
            }
        }

        /// <summary>
        /// Dispatches on the calculation kind. With textOnly set, only name matches in text count,
        /// so time zone conversions and template column references give nothing. SQL expressions
        /// and template expressions are still scanned.
        /// </summary>
        private static IEnumerable<(IColumn column, string because)> CalculationColumns(IHydratedCalculationSettings calculation, IPipelineTableSchema stepSchema, ILookup<DatabaseName, IColumn> columnLookup, bool textOnly)
        {
            return calculation.Match<IEnumerable<(IColumn column, string because)>>(
                sqlExpression => SqlExpressionColumns(sqlExpression, columnLookup),
                timeZoneConversion => textOnly ? Array.Empty<(IColumn column, string because)>() : TimeZoneConversionColumns(timeZoneConversion, stepSchema),
                template => TemplateSettingsColumns(template, stepSchema, columnLookup, textOnly));
        }

        /// <summary>
        /// Both the main expression and the incremental override condition are scanned, so a column
        /// named only in the override condition is still kept.
        /// </summary>
        private static IEnumerable<(IColumn column, string because)> SqlExpressionColumns(IHydratedSqlExpressionCalculationSettings sqlExpression, ILookup<DatabaseName, IColumn> columnLookup)
        {
            return ExpressionColumns(sqlExpression.Expression, columnLookup).Concat(
                    ExpressionColumns(sqlExpression.IncrementalOverrideCondition, columnLookup))
                .Select(c => (column: c, because: "it is used by a calculation (text expression)"));
        }

        /// <summary>
        /// Only the input column counts; an unset or unresolved input gives nothing.
        /// </summary>
        private static IEnumerable<(IColumn column, string because)> TimeZoneConversionColumns(IHydratedTimeZoneConversionSettings timeZoneConversion, IPipelineTableSchema schema)
        {
            if ((timeZoneConversion.InputColumn?.Resolve(schema)) is { } inputColumn)
            {
                yield return (inputColumn, because: "it is used by a calculation (time zone conversion)");
            }
        }

        private static IEnumerable<(IColumn column, string because)> TemplateSettingsColumns(IHydratedCalculationTemplateSettings template, IPipelineTableSchema schema, ILookup<DatabaseName, IColumn> columnLookup, bool textOnly)
        {
            return template.Settings
                .SelectMany(s => TemplateSettingColumns(s, schema, columnLookup, textOnly));
        }

        /// <summary>
        /// Template settings come in five kinds. The second and fourth kinds name no column, and
        /// arrays recurse through each group, so nested settings are checked at any depth.
        /// </summary>
        private static IEnumerable<(IColumn column, string because)> TemplateSettingColumns(IHydratedCalculationTemplateSetting templateSetting, IPipelineTableSchema schema, ILookup<DatabaseName, IColumn> columnLookup, bool textOnly)
        {
            return templateSetting.Match<IEnumerable<(IColumn column, string because)>>(
                expression => TemplateExpressionColumns(expression, columnLookup),
                static _ => Array.Empty<(IColumn column, string because)>(),
                column => textOnly ? Array.Empty<(IColumn column, string because)>() : TemplateColumn(column, schema),
                static _ => Array.Empty<(IColumn column, string because)>(),
                array => TemplateArrayColumns(array, schema, columnLookup, textOnly));
        }

        private static IEnumerable<(IColumn column, string because)> TemplateExpressionColumns(IHydratedCalculationTemplateExpressionSetting expressionSetting, ILookup<DatabaseName, IColumn> columnLookup)
        {
            return ExpressionColumns(expressionSetting.Expression, columnLookup)
                .Select(c => (column: c, because: "it is used by a calculation (text expression)"));
        }

        /// <summary>
        /// Template column references that do not resolve are skipped, like the other
        /// resolvers here.
        /// </summary>
        private static IEnumerable<(IColumn column, string because)> TemplateColumn(CalculationTemplateColumnSetting columnSetting, IPipelineTableSchema schema)
        {
            // Value holds a sequence of references, each resolved on its own.
            return columnSetting.Value
                .Select(s => s.Resolve(schema))
                .NotNull()
                .Select(c => (column: c, because: "it is used by a calculation (function template)"));
        }

        private static IEnumerable<(IColumn column, string because)> TemplateArrayColumns(IHydratedCalculationTemplateArraySetting arraySetting, IPipelineTableSchema schema, ILookup<DatabaseName, IColumn> columnLookup, bool textOnly)
        {
            return arraySetting.Groups
                .SelectMany(g => g
                    .SelectMany(s => TemplateSettingColumns(s, schema, columnLookup, textOnly)));
        }

        /// <summary>
        /// Looks for this pipeline's database column names in the SQL steps and calculations of the
        /// whole model that depend on this pipeline; matches are by name only, hence the hedged
        /// reasons.
        /// </summary>
        private IEnumerable<(IColumn column, string because)> RemoteCalculationColumns(IPipeline pipeline, IPipelineTableSchema schema)
        {
            var columnLookup = schema.Columns.ToLookup(c => c.Name.Database, c => c);

            return RemoteSqlStepColumns(pipeline, columnLookup).Concat(
                RemoteSqlCalculationColumns(pipeline, schema, columnLookup));
        }

        /// <summary>
        /// Calculations anywhere whose dependencies resolve to this pipeline are scanned in
        /// text-only mode against this pipeline's column names, so their reference-based settings
        /// are ignored.
        /// </summary>
        private IEnumerable<(IColumn column, string because)> RemoteSqlCalculationColumns(IPipeline pipeline, IPipelineTableSchema schema, ILookup<DatabaseName, IColumn> columnLookup)
        {
            return _model.AllPipelines
                .SelectMany(p => p.Steps)
                .SelectMany(s => s.CalculationTransformSettings.ColumnSettings)
                .Where(c => c.Dependencies.Any(d => d.Resolve().Id == pipeline.Id))
                .SelectMany(s => CalculationColumns(s, schema, columnLookup, true))
                .Select(c => (c.column, because: "it may be used in a calculation in another pipeline"));
        }

        private IEnumerable<(IColumn column, string because)> RemoteSqlStepColumns(IPipeline pipeline, ILookup<DatabaseName, IColumn> columnLookup)
        {
            // Picks out SQL steps: only the sql case returns the step, the first case returns
            // null, and NotNull drops those nulls. A statement counts when any of its tokens
            // resolves to this pipeline. Its whole text is then searched for this pipeline's
            // bracketed column names.
            var sqlStepColumns = _model.AllPipelines.SelectMany(p => p.Steps
                .Select(s => s.MatchSpecific<ISqlStep>(
                    static _ => null,
                    null,
                    null,
                    null,
                    static sql => sql,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null)))
                .NotNull()
                .Select(s => s.HydratedSqlStatementSettings.SqlStatement)
                .Where(s => s.Tokens.Any(t => t.Resolve().Id == pipeline.Id))
                .SelectMany(s => ExpressionColumns(s.Statement, columnLookup))
                .Select(c => (c, because: "it may be used in a sql step in another pipeline"));

            return sqlStepColumns;
        }

        /// <summary>
        /// Union steps in any pipeline that union this pipeline in keep the columns they map from
        /// it.
        /// </summary>
        private IEnumerable<IColumn> RemoteUnionColumns(IPipeline pipeline, IPipelineTableSchema schema)
        {
            var columnSettings = _model.AllPipelines.SelectMany(p => p.Steps)
                .Select(s => s.MatchSpecific<IUnionStep>(
                    static _ => null,
                    null,
                    null,
                    null,
                    null,
                    static u => u,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null))
                .NotNull()
                .Where(u => u.UnionSettings.UnionPipeline?.Id == pipeline.Id)
                .SelectMany(s => s.UnionSettings.ColumnSettings);

            foreach (var column in columnSettings)
            {
                // Mappings with a union side give their union column id; host-side-only mappings
                // give none.
                var columnId = column.Match(
                    static bothSideUnionMapping => bothSideUnionMapping.UnionColumnId,
                    static hostSideOnlyUnionMapping => null,
                    static unionSideOnlyUnionMapping => unionSideOnlyUnionMapping.UnionColumnId);

                // Ids missing from the schema are skipped.
                var col = columnId == null ? null : schema[columnId];
                if (col != null)
                {
                    yield return col;
                }
            }
        }

        /// <summary>
        /// Of the twelve step kinds, only SQL, aggregate, history, REST and forecasting steps keep
        /// columns here. The REST case is not static because it reads the instance field
        /// _restSchemaProvider.
        /// </summary>
        private IEnumerable<(IColumn column, string because)> StepColumns(IStep step)
        {
            return step.Match<IEnumerable<(IColumn column, string because)>>(
                static _ => Array.Empty<(IColumn column, string because)>(),
                static _ => Array.Empty<(IColumn column, string because)>(),
                static _ => Array.Empty<(IColumn column, string because)>(),
                static sql => SqlStepColumns(sql),
                static _ => Array.Empty<(IColumn column, string because)>(),
                static aggregate => AggregateStepColumns(aggregate),
                static _ => Array.Empty<(IColumn column, string because)>(),
                static history => HistoryStepColumns(history),
                static _ => Array.Empty<(IColumn column, string because)>(),
                static _ => Array.Empty<(IColumn column, string because)>(),
                rest => RestStepColumns(rest),
                static forecasting => ForecastingStepColumns(forecasting));
        }

        /// <summary>
        /// Bracketed names in the statement are matched by database name against the step's input
        /// schema.
        /// </summary>
        private static IEnumerable<(IColumn column, string because)> SqlStepColumns(ISqlStep sqlStep)
        {
            var columnLookup = sqlStep.InputSchema.Columns
                .ToLookup(c => c.Name.Database, c => c);

            return ExpressionColumns(
                    sqlStep.SqlStatementSettings.Statement,
                    columnLookup)
                .Select(c => (c, because: "it is used in a sql step"));
        }

        /// <summary>
        /// Only group columns are kept, looked up in the step's output schema by output id;
        /// aggregated columns can still be removed.
        /// </summary>
        private static IEnumerable<(IColumn column, string because)> AggregateStepColumns(IAggregateStep aggregateStep)
        {
            var schema = aggregateStep.GetSchema();

            return aggregateStep.AggregateSettings.ColumnSettings
                .Where(c => c.ColumnAggregationType == ColumnAggregationType.Group)
                .Select(c => schema[c.OutputColumnId])
                .NotNull()
                .Select(c => (c, because: "it is a group column in an aggregate step"));
        }

        /// <summary>
        /// Keeps the output columns of the chosen reporting mode plus the five history columns,
        /// each looked up by output id in the step's schema.
        /// </summary>
        private static IEnumerable<(IColumn column, string because)> HistoryStepColumns(IHistoryStep historyStep)
        {
            var schema = historyStep.GetSchema();

            return historyStep.ReportingSettings.Match(
                    scdSettings => ScdColumns(scdSettings, schema),
                    compensatingSettings => CompensatingColumns(compensatingSettings, schema),
                    snapshottingSettings => SnapshottingColumns(snapshottingSettings, schema))
                .Concat(HistoryColumns(historyStep.HistorySettings, schema))
                .Select(c => (c, because: "it is used by the history step"));
        }

        /// <summary>
        /// Yields the revision date column, or nothing when its settings or output id are unset.
        /// </summary>
        private static IEnumerable<IColumn> ScdColumns(HistoryScdSettings settings, IPipelineTableSchema schema)
        {
            return (settings.RevisionDate?.OutputColumnId == null
                    ? null
                    : schema[settings.RevisionDate.OutputColumnId])
                .Maybe();
        }

        /// <summary>
        /// Either part may be unset, and each part gives at most one column.
        /// </summary>
        private static IEnumerable<IColumn> CompensatingColumns(HistoryCompensatingSettings settings, IPipelineTableSchema schema)
        {
            var revisionDate = settings.RevisionDate?.OutputColumnId == null
                ? null
                : schema[settings.RevisionDate.OutputColumnId];

            var compensatingColumn = settings.CompensatingColumnSettings?.OutputColumnId == null
                ? null
                : schema[settings.CompensatingColumnSettings.OutputColumnId];

            return Enumerable.Empty<IColumn>()
                .Concat(revisionDate.Maybe())
                .Concat(compensatingColumn.Maybe());
        }

        private static IEnumerable<IColumn> SnapshottingColumns(HistorySnapshottingSettings settings, IPipelineTableSchema schema)
        {
            var columnId = settings.SnapshotDateColumnSettings?.OutputColumnId;
            return (columnId == null
                    ? null
                    : schema[columnId])
                .Maybe();
        }

        /// <summary>
        /// All five settings are read without null checks, so each must be set.
        /// </summary>
        private static IEnumerable<IColumn> HistoryColumns(HistorySettings historySettings, IPipelineTableSchema schema)
        {
            return Enumerable.Empty<IColumn>()
                .Concat(schema[historySettings.DurationColumnSettings.OutputColumnId].Maybe())
                .Concat(schema[historySettings.RevisionColumnSettings.OutputColumnId].Maybe())
                .Concat(schema[historySettings.IsCurrentColumnSettings.OutputColumnId].Maybe())
                .Concat(schema[historySettings.RevisionEndColumnSettings.OutputColumnId].Maybe())
                .Concat(schema[historySettings.RevisionStartColumnSettings.OutputColumnId].Maybe());
        }

        /// <summary>
        /// Keeps every output the REST settings map, as reported by the schema provider, when that
        /// output exists in the step's schema.
        /// </summary>
        private IEnumerable<(IColumn column, string because)> RestStepColumns(IRestStep restStep)
        {
            var schema = restStep.GetSchema();

            return _restSchemaProvider.GetMappedOutputs(restStep.RestSettings)
                .Select(output => schema[output.StepOutputColumn.OutputColumnId])
                .NotNull()
                .Select(c => (c, because: "it is created by rest step"));
        }

        /// <summary>
        /// Only the forecasts table's timestamp column is kept, matched by id.
        /// </summary>
        private static IEnumerable<(IColumn column, string because)> ForecastingStepColumns(IForecastingStep forecastingStep)
        {
            var schema = forecastingStep.GetSchema();

            return schema.Columns
                .Where(col => col.Id == ForecastingSchemas.ForecastsTable.TimestampColumn.Id)
                .Select(c => (column: c, because: "it is created by forecasting step"));
        }

        /// <summary>
        /// A column is tested against both checks and is yielded once per check it passes.
        /// </summary>
        private static IEnumerable<(IColumn column, string because)> SystemColumns(IPipelineTableSchema schema)
        {
            foreach (var column in schema.Columns)
            {
                if (WarehouseIncrementalLoadSchema.IsWarehouseCreatedTimeColumn(column))
                {
                    yield return (column, because: "it is the warehouse created time column");
                }

                if (WarehouseIncrementalLoadSchema.IsWarehouseModifiedTimeColumn(column))
                {
                    yield return (column, because: "it is the warehouse modified time column");
                }
            }
        }

        /// <summary>
        /// Returns ids built from the source table column, not columns read from the pipeline
        /// schema; only data source table and query loaders can give one.
        /// </summary>
        private static IEnumerable<(ColumnId column, string because)> IncrementalColumns(IPipeline pipeline)
        {
            return pipeline.Loader.Match(
                    static dataSourceTableLoader => DataSourceIncrementalColumns(dataSourceTableLoader),
                    static dataSourceQueryLoader => DataSourceIncrementalColumns(dataSourceQueryLoader),
                    static _ => Array.Empty<ColumnId>(),
                    static _ => Array.Empty<ColumnId>(),
                    static _ => Array.Empty<ColumnId>(),
                    static _ => Array.Empty<ColumnId>())
                .Select(c => (c, because: "it is the source incremental load column"));
        }

        /// <summary>
        /// Yields at most one id. An override takes the loader's own settings, and otherwise the
        /// data source's settings are used. Either way, an empty name or a name the source table
        /// lacks yields nothing.
        /// </summary>
        private static IEnumerable<ColumnId> DataSourceIncrementalColumns(IFromDataSourceLoader loader)
        {
            if (loader.OverrideSourceIncrementalSettings)
            {
                // The configured settings may lack incremental load settings, hence the
                // null-conditional read.
                var columnName = loader.ConfiguredSourceIncrementalSettings.IncrementalLoadSettings?.ColumnName;

                if (columnName.IsNotEmpty())
                {
                    var column = loader.SourceTableSchema.GetColumn(columnName);

                    if (column is not null)
                    {
                        yield return FromDataSourceLoaderColumnIdGenerator.GetColumnIdFromSourceColumn(column);
                    }
                }
            }
            else
            {
                var columnName = loader.DataSource.Resolve().IncrementalLoadSettings.ColumnName;

                if (columnName.IsNotEmpty())
                {
                    var column = loader.SourceTableSchema.GetColumn(columnName);

                    if (column is not null)
                    {
                        yield return FromDataSourceLoaderColumnIdGenerator.GetColumnIdFromSourceColumn(column);
                    }
                }
            }
        }

        /// <summary>
        /// A relationship without a primary key reference never relates to any pipeline.
        /// </summary>
        private static bool RelatesToPipeline(IRelationship relationship, IPipeline pipeline)
        {
            return relationship.PrimaryKeyReference != null && relationship.PrimaryKeyReference.Resolve().Id == pipeline.Id;
        }

        /// <summary>
        /// Finds columns by a case-insensitive text search for each database name in brackets, with
        /// the name passed through EscapeByDoubling for the closing bracket. Example: Amount
        /// matches when the expression holds [Amount] or [amount]. A bare Amount does not match,
        /// while a match inside a string literal still counts. Every column sharing a matched name
        /// is yielded, and a null or empty expression gives nothing.
        /// </summary>
        private static IEnumerable<IColumn> ExpressionColumns(string expression, ILookup<DatabaseName, IColumn> columnLookup)
        {
            if (expression.IsNullOrEmpty())
            {
                yield break;
            }

            foreach (var column in columnLookup)
            {
                if (expression.Contains($"[{column.Key.Value.EscapeByDoubling("]")}]", StringComparison.OrdinalIgnoreCase))
                {
                    foreach (var c in column)
                    {
                        yield return c;
                    }
                }
            }
        }

        /// <summary>
        /// A lazy iterator with side effects: the selection update and each RemoveFromStep call
        /// happen only as the caller enumerates, and stopping early skips later steps. It yields
        /// each id it took out, so an id owned by several places is yielded once per place.
        /// </summary>
        private IEnumerable<ColumnId> RemoveColumns(IPipeline pipeline, IReadOnlyList<ColumnId> columns)
        {
            if (WithColumnSelection(pipeline) is { } withColumnSelection)
            {
                // Captured with ToArray before the update below changes the selection, so it lists
                // the requested ids that were selected beforehand.
                var removedColumns = columns.Where(c => withColumnSelection.Loader.ColumnSelection.ContainsColumn(c)).ToArray();

                // The new selection is the old one minus every requested id, whether or not that
                // id was selected.
                _changeColumnSelectionUpdater.UpdateColumnSelection(
                    withColumnSelection.Loader.ColumnSelection.ColumnIds.Except(columns),
                    withColumnSelection);

                foreach (var column in removedColumns)
                {
                    yield return column;
                }
            }

            foreach (var step in pipeline.Steps)
            {
                // Per step, a requested id is owned when it is a union-side-only union mapping, a
                // calculation or a lookup defined on this step; ids from both-side or
                // host-side-only union mappings stay.
                var removedColumns = step.Match(
                        _ => Array.Empty<ColumnId>(),
                        _ => Array.Empty<ColumnId>(),
                        _ => Array.Empty<ColumnId>(),
                        _ => Array.Empty<ColumnId>(),
                        union => columns.Where(c =>
                        {
                            var column = union.UnionSettings.GetColumnSettings(c);

                            return column != null && column.Match(
                                bothSideUnionMapping => false,
                                hostSideOnlyUnionMapping => false,
                                unionSideOnlyUnionMapping => true);
                        }),
                        _ => Array.Empty<ColumnId>(),
                        _ => Array.Empty<ColumnId>(),
                        _ => Array.Empty<ColumnId>(),
                        _ => Array.Empty<ColumnId>(),
                        _ => Array.Empty<ColumnId>(),
                        _ => Array.Empty<ColumnId>(),
                        _ => Array.Empty<ColumnId>())
                    .Concat(columns.Where(c => step.CalculationTransformSettings.GetColumnSettings(c) != null))
                    .Concat(columns.Where(c => step.LookupTransformSettings.GetColumnSettings(c) != null))
                    .ToArray();

                // Steps that own none of the ids are left untouched.
                if (removedColumns.Any())
                {
                    _removeColumns.RemoveFromStep(
                        pipeline,
                        step.Id,
                        removedColumns);
                }

                foreach (var column in removedColumns)
                {
                    yield return column;
                }
            }
        }

        /// <summary>
        /// Only the first and fifth loader kinds, which FilterColumns names as the data source
        /// table and pipeline loaders, get a column-selection view; the others give null, which
        /// skips selection removal.
        /// </summary>
        private static IPipeline<ILoaderWithColumnSelection> WithColumnSelection(IPipeline pipeline)
        {
            return pipeline.Loader.Match(
                loader => new ObmeDor.Core.DomainModel.Pipelines.Pipeline<ILoaderWithColumnSelection>(pipeline),
                _ => null,
                _ => null,
                _ => null,
                loader => new ObmeDor.Core.DomainModel.Pipelines.Pipeline<ILoaderWithColumnSelection>(pipeline),
                _ => null);
        }

        /// <summary>
        /// Handles SQL steps one at a time in step order, re-applying each one before cascading its
        /// removals; the work cannot be cancelled.
        /// </summary>
        private async Task ApplySqlSteps(IPipeline pipeline, IReadOnlyList<ColumnId> removedColumns)
        {
            foreach (var sqlStep in pipeline.Steps
                .Select(s => s.MatchSpecific<ISqlStep>(
                    static _ => null,
                    null,
                    null,
                    null,
                    static sql => sql,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null))
                .NotNull())
            {
                await _expressionApplier.Apply(pipeline, sqlStep, CancellationToken.None);

                _removeColumnsCascader.CascadeRemoveColumns(removedColumns, sqlStep.Id, pipeline);
            }
        }

        /// <summary>
        /// The parameter holds the unmapped incremental ids, and an empty list makes no call.
        /// </summary>
        private void UnmapColumnsOnInitialStep(IReadOnlyList<ColumnId> incrementalColumns, IPipeline pipeline)
        {
            if (incrementalColumns.Any())
            {
                _removeColumns.RemoveFromInitialStep(pipeline, incrementalColumns);
            }
        }
    }
}
