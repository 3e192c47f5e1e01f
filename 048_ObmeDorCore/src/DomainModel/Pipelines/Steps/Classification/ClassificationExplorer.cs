using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Classification;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.DomainModel.Validation.Pipeline;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;
using ObmeDor.SqlGraph.Expressions;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Classification
{
    public class ClassificationExplorer : IClassificationExplorer
    {
        private IValidatingPreviewPipelineStepJobFactory _previewPipelineStepJobFactory;
        private IWarehouseOperationContext _warehouseOperationContext;
        private IPreviewJobErrorMessageGenerator _previewJobErrorMessageGenerator;
        private IStepPreviewErrorMessageProviderFactory _previewErrorMessageProviderFactory;
        private IInvariantStringToDataTypeConverter _invariantStringConverter;

        /// <summary>
        /// Size of the preview sample that every query in this class reads from.
        /// </summary>
        private const SourcePreviewSize SourcePreviewSize = Preview.SourcePreviewSize.Regular;

        public ClassificationExplorer(IValidatingPreviewPipelineStepJobFactory previewPipelineStepJobFactory,
            IWarehouseOperationContext warehouseOperationContext,
            IPreviewJobErrorMessageGenerator previewJobErrorMessageGenerator,
            IStepPreviewErrorMessageProviderFactory previewErrorMessageProviderFactory,
            IInvariantStringToDataTypeConverter invariantStringConverter)
        {
            _previewPipelineStepJobFactory = previewPipelineStepJobFactory;
            _warehouseOperationContext = warehouseOperationContext;
            _previewJobErrorMessageGenerator = previewJobErrorMessageGenerator;
            _previewErrorMessageProviderFactory = previewErrorMessageProviderFactory;
            _invariantStringConverter = invariantStringConverter;
        }

        /// <summary>
        /// Returns the rows of the preview sample that carry the label of one of the chosen rules,
        /// together with the sampled pipelines the preview used.
        /// </summary>
        public async Task<SampledDataTable> RowsMatchingRules(IClassificationStep step,
            IEnumerable<Guid> rules,
            IPipeline pipeline,
            CancellationToken cancellationToken)
        {
            var previewPipelineStepJob = await PreviewStepsBeforeClassification(pipeline, step, cancellationToken);

            ClassificationSettings classificationSettings = step.ClassificationSettings;
            ClassificationColumnSettings classificationColumn = classificationSettings.ClassificationColumn;
            // Keeps only the step's rules whose Id is in the requested set. Ids that match no rule
            // are ignored. If nothing matches, the IN list below is empty.
            var classificationRulesToPreview = classificationSettings.Rules.Where(r => rules.Contains(r.Id)).ToList();

            var generatedQuery = GenerateQuery(classificationSettings, previewPipelineStepJob.PreviewResult.TableId, step.InputSchema);

            var generatedQueryClassificationColumn = new QColumn((string)classificationColumn.Name.Database) { Table = generatedQuery };
            var classificationDataTable = new QSelect(generatedQuery);
            classificationDataTable.AddColumns(generatedQuery.Columns.Select(c => new QColumn(c.ColumnName) { Table = generatedQuery }));
            // Rows with no label are dropped first, so the IN filter below only compares real
            // labels.
            classificationDataTable.AddConstraint(new QNullConstraint(generatedQueryClassificationColumn, NullConstraintOperator.IsNotNull));
            classificationDataTable.AddConstraint(new
                QInConstraint(generatedQueryClassificationColumn,
                              classificationRulesToPreview.Select(r => QLiteral.Constant(r.Label, 450)))); //No one should be adding rules that aren't going to be used with more than 450 characters?
            

            IDataTable table = _warehouseOperationContext.CommandExecutor.ExecuteTableQuery(classificationDataTable, cancellationToken);
            return new SampledDataTable(table, PreviewJobSampledPipelineProvider.GetSampledPipelines(previewPipelineStepJob).ToList());
        }

        /// <summary>
        /// Returns the rows of the preview sample that no rule labels, together with the sampled
        /// pipelines the preview used.
        /// </summary>
        public async Task<SampledDataTable> UnclassifiedRows(IClassificationStep step,
            IPipeline pipeline,
            CancellationToken cancellationToken)
        {
            var previewPipelineStepJob = await PreviewStepsBeforeClassification(pipeline, step, cancellationToken);

            ClassificationSettings classificationSettings = step.ClassificationSettings;
            ClassificationColumnSettings classificationColumn = classificationSettings.ClassificationColumn;

            var generatedQuery = GenerateQuery(classificationSettings, previewPipelineStepJob.PreviewResult.TableId, step.InputSchema);
            // Leaves the classification column out, because it is null on every row this query
            // returns.
            var selectColumns = generatedQuery.Columns.Where(c => c.ColumnName != (string)classificationColumn.Name.Database).Select(c => new QColumn(c.ColumnName) { Table = generatedQuery });
            var generatedQueryClassificationColumn = new QColumn((string)classificationColumn.Name.Database) { Table = generatedQuery };
            var unclassifiedDataTable = new QSelect(generatedQuery, selectColumns);
            unclassifiedDataTable.AddConstraint(new QNullConstraint(generatedQueryClassificationColumn, NullConstraintOperator.IsNull));

            IDataTable table = _warehouseOperationContext.CommandExecutor.ExecuteTableQuery(unclassifiedDataTable, cancellationToken);
            return new SampledDataTable(table, PreviewJobSampledPipelineProvider.GetSampledPipelines(previewPipelineStepJob).ToArray());
        }

        /// <summary>
        /// Maps each rule Id to the number of sample rows it labels. Every rule in the step's
        /// settings is included, with zero when it labels nothing.
        /// </summary>
        public async Task<IDictionary<Guid, long>> AllRuleClassifiedRowCounts(IClassificationStep step,
            IPipeline pipeline,
            CancellationToken cancellationToken)
        {
            var previewPipelineStepJob = await PreviewStepsBeforeClassification(pipeline, step, cancellationToken);

            ClassificationColumnSettings classificationColumn = step.ClassificationSettings.ClassificationColumn;
            
            var source = UniqueLabelsQuery(step, previewPipelineStepJob);
            var classificationColumnExpression = new QColumn((string)classificationColumn.Name.Database) { Table = source };
            // Row count per label group, typed as an integer and read back as long in the counts
            // dictionary.
            var rowCountExpression = new QExpressionColumn(new QRowCount(), "Count")
            {
                DataType = new SqlIntegerDataType()
            };

            var selectQuery = new QSelect(source, new QColumnBase[] { classificationColumnExpression, rowCountExpression });
            selectQuery.AddConstraint(new QNullConstraint(classificationColumnExpression, NullConstraintOperator.IsNotNull));
            selectQuery.AddGroupBy(classificationColumnExpression);

            IDataTable classificationTable = _warehouseOperationContext.CommandExecutor.ExecuteTableQuery(selectQuery, cancellationToken);

            // Rows are keyed by the relabelled Id strings. The null filter above keeps unlabelled
            // rows out, so every key parses as a Guid. Each group appears once after GROUP BY, so
            // ToDictionary sees no duplicate keys.
            var valuesPerClassificationRow = classificationTable.Rows.ToDictionary(r => Guid.Parse((string)r[0]), r => (long)r[1]);
            IncludeRulesWithNoCounts(step, valuesPerClassificationRow);

            return valuesPerClassificationRow;
        }

        /// <summary>
        /// Adds a zero for each rule that labelled no rows, so the result has an entry for every
        /// rule in the settings. Rules that already have a count keep it.
        /// </summary>
        private static void IncludeRulesWithNoCounts(IClassificationStep step, Dictionary<Guid, long> counts)
        {
            step.ClassificationSettings.Rules
                .Where(r => !counts.ContainsKey(r.Id))
                .ForEach(r => counts[r.Id] = 0);
        }

        private IQuerySql UniqueLabelsQuery(IClassificationStep step, IPreviewPipelineStepJob previewPipelineStepJob)
        {
            ClassificationSettings classificationSettings = step.ClassificationSettings;
            // Relabels every rule with its own Id, so the classification column holds Id strings.
            // Two rules sharing a label then stay apart, and the column can be parsed back with
            // Guid.Parse when counting.
            ClassificationSettings replacedClassificationSettings = new ClassificationSettings(classificationSettings.ClassificationColumn,
                step.ClassificationSettings.Rules.Select(r => r with { Label = r.Id.ToString() }));

            return GenerateQuery(replacedClassificationSettings, previewPipelineStepJob.PreviewResult.TableId, step.InputSchema);
        }

        private IQuerySql GenerateQuery(ClassificationSettings classificationSettings, ITableId sourceTable, IPipelineTableSchema inputSchema)
        {
            var classificationTransform = new ClassificationTransform(classificationSettings, _invariantStringConverter);
            IQuerySql querySql = classificationTransform.GenerateQuery(sourceTable, inputSchema);
            // The fixed alias lets the outer selects refer to the generated query's columns by
            // name.
            querySql.ExplicitAlias = "Classification";
            return querySql;
        }

        private async Task<IPreviewPipelineStepJob> PreviewStepsBeforeClassification(IPipeline pipeline, IClassificationStep classificationStep, CancellationToken cancellationToken)
        {
            // Previews the step directly before the classification step, so the classification
            // query reads that step's output. Last() throws when there is no earlier step.
            IValidatingPreviewJob<IPipelineStepPreviewRuleSet, IPreviewPipelineStepJob> previewPipelineStepJob =
                _previewPipelineStepJobFactory.CreateJob(pipeline, pipeline.Steps.Before<IStep>(classificationStep).Last(), SourcePreviewSize, true, Array.Empty<IPipelineReference>());

            await previewPipelineStepJob.RunAsync(Serilog.Log.Logger, cancellationToken).ConfigureAwait(false);
            // Any result other than Successful, including cancellation or a failure, becomes a
            // ClassificationStepPreviewFailedException. A null message becomes an empty string.
            if (previewPipelineStepJob.Result is not ObmeDor.Core.Jobs.JobResult.Success)
            {
                throw new ClassificationStepPreviewFailedException(_previewJobErrorMessageGenerator.CreateErrorMessage(previewPipelineStepJob, _previewErrorMessageProviderFactory.CreateErrorMessageProvider(pipeline, classificationStep.Id)) ?? string.Empty);
            }

            return previewPipelineStepJob.PreviewJob;
        }
    }
    
    public class ClassificationStepPreviewFailedException : Exception
    {
        public ClassificationStepPreviewFailedException(string message) : base(message)
        {
        }
    }
}
