/*
 * Works out which columns a pipeline step must keep: the pipeline's keys, plus every column read
 * by later steps or by this step's own filter, calculation and lookup transforms.
 * RequiredColumnsForStep recurses forward to the last step and builds each step's set on the
 * finished set of the step after it. Rules for the following step are picked per step kind through
 * Match; only the REST rule needs the injected schema provider. Calculation use is found by
 * searching SQL text for the bracketed database column name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Classification;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;

/// <summary>
/// Registered as one shared instance; the only state is the provider set in the constructor, so
/// calls share no per-call data.
/// </summary>
[SingleInstance]
public class FancyLookupQueryHelper
{
    /// <summary>
    /// Used only when the following step is a REST step, to read its mapped inputs and outputs.
    /// </summary>
    private IRestSchemaProvider RestSchemaProvider { get; }

    public FancyLookupQueryHelper(IRestSchemaProvider restSchemaProvider)
    {
        RestSchemaProvider = restSchemaProvider;
    }

    public HashSet<ColumnId> UnfilterableColumnsForStep(IPipeline pipeline, IStep step)
    {
        // The pipeline's keys seed the set, because they must survive to the end of the pipeline
        // and so through every step.
        return RequiredColumnsForStep(pipeline, step, pipeline.Keys);
    }

    private HashSet<ColumnId> RequiredColumnsForStep(IPipeline pipeline, IStep step,
        IReadOnlyList<ColumnId> requiredKeys)
    {
        HashSet<ColumnId> requiredColumns;

        // The step right after the given one; null means nothing follows, and the set then starts
        // from the keys alone.
        var subsequentStep = pipeline.Steps.AfterFirst(s => s.Id == step.Id).FirstOrDefault();
        if (subsequentStep == null)
        {
            requiredColumns = new HashSet<ColumnId>(requiredKeys);
        }
        else
        {
            // The recursion runs once per later step and recomputes them all on every call. For
            // steps A, B, C, asking about A builds C's set from the keys, then B's from C's, then
            // A's from B's.
            requiredColumns = new HashSet<ColumnId>(RequiredColumnsForStep(pipeline, subsequentStep, requiredKeys));
        }

        // Calculation and lookup checks only add inputs for outputs already in the set, so they
        // run after the following step's and the filter's columns are added.
        requiredColumns.AddRange(ColumnsRequiredForSubsequentStep(subsequentStep, requiredColumns));
        // Filter columns are kept even if no later step reads them, because this step's filter
        // reads them.
        requiredColumns.AddRange(ColumnsRequiredByFilterTransform(step));
        requiredColumns.AddRange(ColumnsRequiredByCalculationTransform(step, requiredColumns));
        requiredColumns.AddRange(ColumnsRequiredByLookupTransform(pipeline, step, requiredColumns));

        return requiredColumns;
    }

    private static IEnumerable<ColumnId> ColumnsRequiredByFilterTransform(IStep step)
    {
        if (step.FilterSettings.HasSettings)
        {
            var filterSchema = step.GetSchema();
            return ColumnsRequiredForFilter(step.FilterSettings.RootClauseGroup, filterSchema);
        }

        return [];

    }

    private static IEnumerable<ColumnId> ColumnsRequiredForFilter(IMutableFilterNode<Clause> filterSettingsRootClauseGroup, IPipelineTableSchema filterSchema)
    {
        // Group nodes recurse into their children and clause nodes give their own column, so
        // nested groups of any depth are flattened.
        return filterSettingsRootClauseGroup.Match(
            clause => ColumnsRequiredForFilter(clause, filterSchema),
            group => group.Children.SelectMany(c => ColumnsRequiredForFilter(c, filterSchema)));
    }

    private static IEnumerable<ColumnId> ColumnsRequiredForFilter(Clause clause, IPipelineTableSchema filterSchema)
    {
        // The clause column is resolved against the step's schema; the result holds at most one
        // id, and a column that does not resolve adds none.
        var maybeColumn = clause.Column.Maybe(c => c.Resolve(filterSchema));
        return maybeColumn.Select(c => c.Id);
    }

    private static IEnumerable<ColumnId> ColumnsRequiredByCalculationTransform(IStep step, HashSet<ColumnId> requiredColumns)
    {
        // Only calculations whose output is already required count; a calculation no later step
        // reads adds no inputs.
        var requiredCalculations = step.CalculationTransformSettings.ColumnSettings
            .Where(c => requiredColumns.Contains(c.OutputColumnId))
            .ToList();

        if (requiredCalculations.Any())
        {
            var preCalculationSchema = step.GetPreCalculationSchema();
            foreach (var calculation in requiredCalculations)
            {
                // Columns already in the set are skipped. Two calculations sharing an input can
                // both yield it, which the set absorbs.
                var required = preCalculationSchema.Columns
                    .Where(c => !requiredColumns.Contains(c.Id))
                    .Where(c => CalculationRequiresColumn(c, calculation, preCalculationSchema));

                foreach (var column in required)
                {
                    yield return column.Id;
                }
            }
        }
    }

    private static IEnumerable<ColumnId> ColumnsRequiredByLookupTransform(IPipeline pipeline, IStep step,
        HashSet<ColumnId> requiredColumns)
    {
        // Unlike calculations, every lookup's path is checked whether or not its output is
        // required.
        if (step.LookupTransformSettings.ColumnSettings.Any())
        {
            var preLookupSchema = step.GetPreLookupSchema();
            var hostPipeline = new InstanceRelationshipProviderReference(pipeline.State);
            foreach (var lookup in step.LookupTransformSettings.ColumnSettings)
            {
                foreach (var part in lookup.LookupPath)
                {
                    // A relationship that does not resolve is skipped.
                    var relationship = part.RelationshipReference.Resolve();
                    if (relationship != null)
                    {
                        // If this pipeline holds the foreign-key side, the relationship's local
                        // columns are needed; if it holds the primary-key side, its remote columns
                        // are. A relationship from the pipeline to itself adds both.
                        var fkIsHostPipeline = part.RelationshipReference.RelationshipProviderReference.IdEquals(hostPipeline);
                        var pkIsHostPipeline = hostPipeline.IdEquals(relationship.PrimaryKeyReference);
                        if (fkIsHostPipeline)
                        {
                            var requiredLocalColumns = relationship.LocalColumns()
                                .Select(c => c.Resolve(preLookupSchema))
                                .NotNull();

                            foreach (var column in requiredLocalColumns)
                            {
                                yield return column.Id;
                            }
                        }

                        if (pkIsHostPipeline)
                        {
                            var requiredRemoteColumns = relationship.RemoteColumns()
                                .Select(c => c.Resolve(preLookupSchema))
                                .NotNull();

                            foreach (var column in requiredRemoteColumns)
                            {
                                yield return column.Id;
                            }
                        }
                    }
                }
            }
        }
    }

    private IEnumerable<ColumnId> ColumnsRequiredForSubsequentStep(IStep? subsequentStep,
        HashSet<ColumnId> requiredColumns)
    {
        if (subsequentStep == null)
        {
            return [];
        }

        // Match takes one handler per step kind, in the order the step type defines them; handlers
        // returning an empty list add nothing for that kind of following step.
        return subsequentStep.Match<IEnumerable<ColumnId>>(
            _ => [],
            _ => [],
            _ => [],
            ColumnsRequiredBySqlStep,
            _ => [],
            ColumnsRequiredByAggregateStep,
            unpivot => ColumnsRequiredByUnpivotStep(unpivot, requiredColumns),
            _ => [],
            _ => [],
            classification =>
                ColumnsRequiredByClassificationStep(classification, requiredColumns),
            rest => ColumnsRequiredByRestStep(rest, requiredColumns),
            _ => []
        );
    }

    private static IEnumerable<ColumnId> ColumnsRequiredBySqlStep(ISqlStep sql)
    {
        // All input columns of a SQL step are kept, whether or not its outputs are required.
        return sql.InputSchema.Columns
            .Select(c => c.Id);
    }

    private static IEnumerable<ColumnId> ColumnsRequiredByAggregateStep(IAggregateStep aggregateStep)
    {
        // The output ids of the aggregate's Group columns are kept, whatever later steps require.
        return aggregateStep.AggregateSettings.ColumnSettings
            .Where(a => a.ColumnAggregationType == ColumnAggregationType.Group)
            .Select(c => c.OutputColumnId);
    }

    private static IEnumerable<ColumnId> ColumnsRequiredByUnpivotStep(IUnpivotStep unpivot,
        HashSet<ColumnId> requiredColumns)
    {
        // For each required measure output, the input columns unpivoted into it are kept. If
        // measure M is fed by inputs Q1 and Q2 and M is required, Q1 and Q2 are added.
        return unpivot.UnpivotSettings.MeasureColumnSettings
            .Where(m => requiredColumns.Contains(m.OutputColumnId))
            .SelectMany(unpivotMeasure => GetRequiredColumns(unpivotMeasure));

        IEnumerable<ColumnId> GetRequiredColumns(UnpivotMeasureColumnSettings measureColumn)
        {
            return unpivot.UnpivotSettings.UnpivotColumnSettings
                .Where(c => c.MeasureColumn.ColumnId == measureColumn.OutputColumnId)
                .Select(c => c.InputColumnId);
        }
    }

    private static IEnumerable<ColumnId> ColumnsRequiredByClassificationStep(IClassificationStep classification,
        HashSet<ColumnId> requiredColumns)
    {
        // Nothing is added unless the classification's output column is required; then the column
        // of every clause in every rule counts.
        var requiresClassification = requiredColumns.Contains(classification.ClassificationSettings
            .ClassificationColumn.OutputColumnId);
        if (!requiresClassification)
        {
            return [];
        }

        return classification.ClassificationSettings.Rules
            .SelectMany(r => GetRequiredColumns(r.Condition));

        IEnumerable<ColumnId> GetRequiredColumns(ClassificationClause condition)
        {
            return condition.Match<IEnumerable<ColumnId>>(
                group => group.Children.SelectMany(c => GetRequiredColumns(c)),
                clause =>
                {
                    var inputColumn = clause.Column.Resolve(classification.InputSchema);
                    // A clause column missing from the step's input schema adds nothing.
                    return inputColumn == null ? [] : new[] { inputColumn.Id };
                });
        }
    }

    private IEnumerable<ColumnId> ColumnsRequiredByRestStep(IRestStep rest, HashSet<ColumnId> requiredColumns)
    {
        var mappedOutputs = RestSchemaProvider.GetMappedOutputs(rest.RestSettings);
        // If any mapped output is required, all mapped inputs that resolve in the step's input
        // schema are kept; otherwise none are.
        var isRestRequired = mappedOutputs.Any(c => requiredColumns.Contains(c.StepOutputColumn.OutputColumnId));

        if (isRestRequired)
        {
            return RestSchemaProvider.GetMappedInputs(rest.RestSettings)
                .Select(c => c.StepInputColumn?.Resolve(rest.InputSchema)).NotNull().Select(c => c.Id);
        }
        else
        {
            return [];
        }
    }

    private static bool CalculationRequiresColumn(IColumn sourceColumn, IHydratedCalculationSettings calculation,
        IPipelineTableSchema preCalculationSchema)
    {
        // Each of the three calculation kinds decides use its own way: SQL text search, a direct
        // input-column match, or a check of the template's settings.
        return calculation.Match(
            sqlExpression => ExpressionUsesColumn(sqlExpression, sourceColumn),
            timeZoneConversions =>
            {
                var inputColumn = timeZoneConversions.InputColumn?.Resolve(preCalculationSchema);
                return inputColumn != null && inputColumn.Id.Equals(sourceColumn.Id);
            },
            template => template.Settings.Any(s => TemplateSettingPossiblyRequiresColumn(sourceColumn, s, preCalculationSchema)));
    }

    private static bool TemplateSettingPossiblyRequiresColumn(IColumn sourceColumn, IHydratedCalculationTemplateSetting templateSetting, IPipelineTableSchema preCalculationSchema)
    {
        // Parameter and enum settings never count as using a column; array settings recurse
        // through every setting of every group.
        return templateSetting.Match(
            expression => ExpressionUsesColumn(expression.Expression, sourceColumn),
            parameter => false,
            column =>
            {
                // The referenced column counts only if it resolves in the pre-calculation schema
                // and has the same id.
                var referencedColumn = column.Value.Select(v => v.Resolve(preCalculationSchema)).OrNull();
                return referencedColumn != null && referencedColumn.Id.Equals(sourceColumn.Id);
            },
            @enum => false,
            array => array.Groups.Any(group => group.Any(s => TemplateSettingPossiblyRequiresColumn(sourceColumn, s, preCalculationSchema))));
    }

    private static bool ExpressionUsesColumn(IHydratedSqlExpressionCalculationSettings sqlExpression, IColumn sourceColumn)
    {
        // Use in either the main expression or the incremental override condition keeps the
        // column.
        return ExpressionUsesColumn(sqlExpression.Expression, sourceColumn)
               || ExpressionUsesColumn(sqlExpression.IncrementalOverrideCondition, sourceColumn);
    }

    private static bool ExpressionUsesColumn(string sqlExpression, IColumn column)
    {
        // A null or empty expression uses no column.
        if (sqlExpression.IsNullOrEmpty())
        {
            return false;
        }

        // The name is wrapped in brackets with any ] doubled, then searched case-insensitively.
        // For database name a]b the search text is [a]]b]. A match inside a literal also counts,
        // which at most keeps an extra column.
        var escapedColumnName = $"[{column.Name.Database.Value.EscapeByDoubling("]")}]";
        return sqlExpression.Contains(escapedColumnName, StringComparison.OrdinalIgnoreCase);
    }
}
