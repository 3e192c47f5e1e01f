/*
 * Assembles the summary tree for a pipeline by handing each section to an injected builder and
 * stitching the results into one sequence. Build yields, in fixed order, a property table, the
 * source category, the output columns, one node per step, relationships, user indexes and, unless
 * the model is warehouse-only, dimension hierarchies. Every read of WarehouseAndCube asks the
 * warehouse-only judge afresh, and it also gates the reporting design row. Column and hierarchy
 * sections go through CreateCategoryNode, so an empty list still produces a headed, empty
 * category.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Localization;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Indexes;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.UI.Models.Step.SummaryBuilders;
using ObmeDor.UI.Models.Shared;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Models.Relationship;
using Pelvazo.Text;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Pipeline
{
    public class PipelineSummaryBuilder : ISummaryBuilder<IPipeline>
    {
        private readonly IStepSummaryBuilder _stepSummaryBuilder;
        private readonly IRelationshipsSummaryBuilder _relationshipSummaryBuilder;
        private readonly IHierarchySummaryBuilder _hierarchySummaryBuilder;
        private readonly ISummaryBuilder<ILoader> _loaderSummaryBuilder;
        private readonly IPipelineDatabaseOptionSummaryBuilder _databaseOptionSummaryBuilder;
        private readonly IPipelineColumnSorter _pipelineColumnSorter;
        private readonly IPipelineReportingDesignSummaryBuilder _reportingDesignSummaryBuilder;
        private readonly IWarehouseOnlyModelJudge _warehouseOnlyModelJudge;
        private readonly IIndexSummaryBuilder _indexSummaryBuilder;
        private readonly IPipelineSchemaColumnSummaryBuilderFactory _pipelineSchemaColumnSummaryBuilderFactory;

        public PipelineSummaryBuilder(IStepSummaryBuilder stepSummaryBuilder, IPipelineSchemaColumnSummaryBuilderFactory pipelineSchemaColumnSummaryBuilderFactory,
                                      IRelationshipsSummaryBuilder relationshipsSummaryBuilder, IHierarchySummaryBuilder hierarchySummaryBuilder,
                                      ISummaryBuilder<ILoader> loaderSummaryBuilder, IPipelineDatabaseOptionSummaryBuilder pipelineDatabaseOptionSummaryBuilder,
                                      IPipelineColumnSorter pipelineColumnSorter, IPipelineReportingDesignSummaryBuilder pipelineReportingDesignSummaryBuilder,
                                      IWarehouseOnlyModelJudge warehouseOnlyModelJudge, IIndexSummaryBuilder indexSummaryBuilder)
        {
            _stepSummaryBuilder = stepSummaryBuilder;
            _pipelineSchemaColumnSummaryBuilderFactory = pipelineSchemaColumnSummaryBuilderFactory;
            _relationshipSummaryBuilder = relationshipsSummaryBuilder;
            _hierarchySummaryBuilder = hierarchySummaryBuilder;
            _loaderSummaryBuilder = loaderSummaryBuilder;
            _databaseOptionSummaryBuilder = pipelineDatabaseOptionSummaryBuilder;
            _pipelineColumnSorter = pipelineColumnSorter;
            _reportingDesignSummaryBuilder = pipelineReportingDesignSummaryBuilder;
            _warehouseOnlyModelJudge = warehouseOnlyModelJudge;
            _indexSummaryBuilder = indexSummaryBuilder;
        }

        /// <summary>
        /// Iterator method: nothing is built until enumerated, each node is produced as the caller
        /// pulls it, and enumerating twice rebuilds every section.
        /// </summary>
        public IEnumerable<ISummaryNode> Build(IPipeline item)
        {
            var schema = item.Schema;

            yield return new TableNode(PipelineProperties(item));

            yield return Loader(item.Loader);

            yield return OutputColumns(item, schema.Columns);

            foreach (var stepNode in Steps(item))
                yield return stepNode;

            yield return _relationshipSummaryBuilder.Build(item);

            // The indexes category is always yielded, with one child per user index and no
            // children when there are none.
            yield return new CategoryNode(PipelineText.Indexes_Heading, item.UserIndexes.Select(i => _indexSummaryBuilder.Build(i)));

            // Hierarchies are skipped entirely for warehouse-only models rather than shown as an
            // empty category.
            if (WarehouseAndCube)
                yield return Hierarchies(item, schema);
        }

        private IEnumerable<PropertyRowNode> PipelineProperties(IPipeline item)
        {
            // Materialised so Any and the row share one build; the row appears only for
            // non-warehouse-only models with at least one reporting design node.
            var reportingDesign = _reportingDesignSummaryBuilder.Build(item.Analytics).ToList();
            if (WarehouseAndCube && reportingDesign.Any())
            {
                // The switch only changes the row's label, not its contents.
                var heading = ModellerSwitch.ShowTabularUISettings.Enabled ? ModellerText.SemanticLayerDesign : ModellerText.ReportingDesign;
                yield return new PropertyRowNode(heading, reportingDesign);
            }

            // The explicit cast turns the derived database name into the string the StringNode
            // needs.
            yield return new PropertyRowNode(ModellerText.Database_DatabaseName,
                                             new StringNode((string)item.DerivedPipelineName.Database));

            // Options are listed inline, and the row is dropped when the builder returns nothing.
            var dbOptions = _databaseOptionSummaryBuilder.Build(item).ToList();
            if (dbOptions.Any())
            {
                yield return new PropertyRowNode(PipelineText.Pipeline_Summary_DatabaseOptions,
                                                 new InlineListNode(clearIndent: true, nodes:dbOptions));
            }

            if (item.ProcessScriptDependencies.Any())
            {
                yield return new PropertyRowNode(ModellerText.UsesDatabaseScripts,
                                                 new ListNode(ScriptDependencies(item.ProcessScriptDependencies)));
            }

            // Always present: the error mode is shown as its localized text.
            yield return
                new PropertyRowNode(PipelineText.ContextEditor_ErrorConfigSectionHeading,
                                    new ValueNode(item.ErrorConfiguration.ErrorMode.GetLocalized()));
        }

        /// <summary>
        /// True when the judge says the model is not warehouse-only; re-queried on every read.
        /// </summary>
        private bool WarehouseAndCube => !_warehouseOnlyModelJudge.IsWarehouseOnly();

        private ISummaryNode Loader(ILoader loader)
        {
            return new CategoryNode(PipelineText.Source_Heading, _loaderSummaryBuilder.Build(loader));

        }

        private ISummaryNode OutputColumns(IPipeline item, IReadOnlyList<IColumn> columns)
        {
            // The column builder is created per pipeline, so every column row is built against
            // this pipeline.
            var columnBuilder = _pipelineSchemaColumnSummaryBuilderFactory.Create(item);

            // The sorter, not schema order, decides row order; each sorted column becomes one
            // table row.
            var schemaColumns = _pipelineColumnSorter.Sort(item, columns)
                                                     .Select(columnBuilder.Build)
                                                     .ToList();

            return CreateCategoryNode(PipelineText.Columns_Heading, schemaColumns);
        }

        private IEnumerable<ISummaryNode> Steps(IPipeline pipeline)
        {
           // Steps keep the pipeline's own order, and each step's summary is built with the
           // pipeline for context.
           return pipeline.Steps.Select(s => _stepSummaryBuilder.Build(s, pipeline));
        }

        private ISummaryNode Hierarchies(IPipeline pipeline, IPipelineTableSchema schema)
        {
            // One row per dimension hierarchy, keyed by its id and captioned with its
            // default-culture name; rows are sorted by caption ignoring case, so "beta" follows
            // "Alpha".
            var hierarchies = pipeline.Analytics.DimensionHierarchies
                .Select(h => new CollectionItemRowNode(
                    key: h.Id,
                    caption: h.Name.DefaultCultureValue,
                    items: _hierarchySummaryBuilder.Build(h, schema).ToEnumerable()))
                    .OrderBy(h => h.Caption, StringComparer.OrdinalIgnoreCase)
                    .ToList();

            return CreateCategoryNode(PipelineText.Hierarchies_Heading, hierarchies);
        }

        private static IEnumerable<ISummaryNode> ScriptDependencies(IEnumerable<IMutableProcessScriptReference> scriptDependencies)
        {
            // Sorted by display value with ordinal, case-insensitive comparison: "b-script" and
            // "A-script" show as A-script then b-script.
            return scriptDependencies.Select(d => new DomainObjectNameNode(d.Id, d.Name))
                .OrderBy(d => d.Value, StringComparer.OrdinalIgnoreCase);
        }

        private static ISummaryNode CreateCategoryNode(string heading, IReadOnlyList<ITableRowNode> rows)
        {
            // Rows go into an unordered table when present; with zero rows the category keeps its
            // heading but gets an empty child array.
            return rows.Any() ?
                new CategoryNode(heading, new[] {new UnorderedTableNode(rows)}) :
                new CategoryNode(heading, new ISummaryNode[0]);
        }
    }
}
