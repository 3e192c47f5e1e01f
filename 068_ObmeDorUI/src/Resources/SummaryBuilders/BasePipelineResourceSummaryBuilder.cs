/*
 * Builds the summary tree for a pipeline resource. BuildAsync reads the resource's identity and
 * icon, then drains the ResourceSummary stream, whose sections appear in a fixed order: design
 * notes, subclass properties, pipeline-level categories, source loader, output columns, steps,
 * relationships, indexes and, conditionally, hierarchies. A single PipelineSummaryContext is
 * created per build and passed to every sub-builder, carrying the warehouse-and-cube flag and the
 * resource provider. Feature switches choose some headings and labels, and whether the picklist
 * section is shown at all.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Collections;
using ObmeDor.Core;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Picklists;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Models;
using ObmeDor.UI.Models.Loader;
using ObmeDor.UI.Models.Pipeline;
using ObmeDor.UI.Models.Relationship;
using ObmeDor.UI.Models.Shared;
using ObmeDor.UI.Models.Step.SummaryBuilders;
using ObmeDor.UI.ModelServers;
using ObmeDor.UI.Processing;
using Pelvazo.Web.Core.Models;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Resources.SummaryBuilders
{
    /// <summary>
    /// Subclasses supply only the resource-specific properties and the parent model lookup; every
    /// other section comes from the injected builders.
    /// </summary>
    public abstract class BasePipelineResourceSummaryBuilder<T> : AsyncResourceSummaryBuilder<T>
        where T : ModellerResource<IPipelineState>
    {
        /// <summary>
        /// The constructor stores each dependency without a null check, so a null one only fails
        /// when the section that uses it is built.
        /// </summary>
        private readonly IStepSummaryBuilder _stepSummaryBuilder;
        private readonly IPipelineSchemaColumnSummaryBuilder _pipelineSchemaColumnSummaryBuilder;
        private readonly IRelationshipsSummaryBuilder _relationshipsSummaryBuilder;
        private readonly IHierarchySummaryBuilder _hierarchySummaryBuilder;
        private readonly LoaderSummaryBuilder _loaderSummaryBuilder;
        private readonly WarehouseIncrementalLoadSummaryBuilder _warehouseIncrementalLoad;
        private readonly SourceLoadSummaryBuilder _sourceLoadSummaryBuilder;
        private readonly IPipelineDatabaseOptionSummaryBuilder _pipelineDatabaseOptionSummaryBuilder;
        private readonly IPipelineColumnSorter _pipelineColumnSorter;
        private readonly IPipelineReportingDesignSummaryBuilder _pipelineReportingDesignSummaryBuilder;
        /// <summary>
        /// This judge and the licence judge below together decide the warehouse-and-cube flag that
        /// gates the hierarchy and design sections.
        /// </summary>
        private readonly IWarehouseOnlyModelResourceJudge _warehouseOnlyModelJudge;
        private readonly ILicensedForCubeJudge _licensedForCubeJudge;
        private readonly IIndexSummaryBuilder _indexSummaryBuilder;
        private readonly IStepSchemaBuilder _stepSchemaBuilder;
        private readonly IResourceIconProvider _iconProvider;

        protected BasePipelineResourceSummaryBuilder(IStepSummaryBuilder stepSummaryBuilder, 
            IPipelineSchemaColumnSummaryBuilder pipelineSchemaColumnSummaryBuilder, 
            IRelationshipsSummaryBuilder relationshipsSummaryBuilder, 
            IHierarchySummaryBuilder hierarchySummaryBuilder,
            LoaderSummaryBuilder loaderSummaryBuilder,
            WarehouseIncrementalLoadSummaryBuilder warehouseIncrementalLoad,
            SourceLoadSummaryBuilder sourceLoadSummaryBuilder, 
            IPipelineDatabaseOptionSummaryBuilder pipelineDatabaseOptionSummaryBuilder, 
            IPipelineColumnSorter pipelineColumnSorter, 
            IPipelineReportingDesignSummaryBuilder pipelineReportingDesignSummaryBuilder,
            IWarehouseOnlyModelResourceJudge warehouseOnlyModelJudge, 
            ILicensedForCubeJudge licensedForCubeJudge, 
            IIndexSummaryBuilder indexSummaryBuilder, 
            IStepSchemaBuilder stepSchemaBuilder,
            IResourceIconProvider iconProvider)
        {
            _stepSummaryBuilder = stepSummaryBuilder;
            _pipelineSchemaColumnSummaryBuilder = pipelineSchemaColumnSummaryBuilder;
            _relationshipsSummaryBuilder = relationshipsSummaryBuilder;
            _hierarchySummaryBuilder = hierarchySummaryBuilder;
            _loaderSummaryBuilder = loaderSummaryBuilder;
            _warehouseIncrementalLoad = warehouseIncrementalLoad;
            _sourceLoadSummaryBuilder = sourceLoadSummaryBuilder;
            _pipelineDatabaseOptionSummaryBuilder = pipelineDatabaseOptionSummaryBuilder;
            _pipelineColumnSorter = pipelineColumnSorter;
            _pipelineReportingDesignSummaryBuilder = pipelineReportingDesignSummaryBuilder;
            _warehouseOnlyModelJudge = warehouseOnlyModelJudge;
            _licensedForCubeJudge = licensedForCubeJudge;
            _indexSummaryBuilder = indexSummaryBuilder;
            _stepSchemaBuilder = stepSchemaBuilder;
            _iconProvider = iconProvider;
        }

        /// <summary>
        /// Nodes returned here are placed right after the design notes and before the
        /// pipeline-level categories.
        /// </summary>
        protected abstract IEnumerable<ISummaryNode> ResourcePropertiesSummary(T resource);
        /// <summary>
        /// The result is cast to IModelResource; when that cast gives null, the licence judge alone
        /// decides the warehouse-and-cube flag.
        /// </summary>
        protected abstract IModelResourceBase ParentModelResource(T resource, ISummaryResourceProvider resourceProvider);

        protected override async Task<IResourceNode> BuildAsync(T item, ISummaryResourceProvider resourceProvider, CancellationToken cancellationToken)
        {
            var iconUrl = _iconProvider.GetIconUrl(item.Properties);
            // Id and the database part of Name are explicitly converted to Guid and string for the
            // node constructor.
            var id = (Guid)item.Data.Id;
            var name = item.Name.DefaultCultureValue;
            var databaseName = (string)item.Data.Name.Database;
            var description = item.Description.DefaultCultureValue;
            var image = iconUrl;
            // The whole async stream is materialised before the node is created, and the token
            // reaches the iterator through its EnumeratorCancellation parameter.
            var nodes = await ResourceSummary(item, resourceProvider).ToArrayAsync(cancellationToken);
            return new PipelineResourceNode(id, name, databaseName, description, image, nodes);
        }

        /// <summary>
        /// Sections are produced lazily, and the order of the yields is the order shown in the
        /// summary.
        /// </summary>
        private async IAsyncEnumerable<ISummaryNode> ResourceSummary(T item, ISummaryResourceProvider resourceProvider,
            [System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken cancellationToken = default)
        {
            foreach (var node in SummaryNodeHelper.DesignNotes(item))
                yield return node;

            foreach (var node in ResourcePropertiesSummary(item))
                yield return node;

            var parentModelResource = ParentModelResource(item, resourceProvider) as IModelResource;
            // With a parent model, the flag is true unless that model is warehouse-only; without
            // one it falls back to the cube licence, for example a resource with no model and a
            // cube licence still gets hierarchies.
            var isWarehouseAndCube = parentModelResource != null ? !_warehouseOnlyModelJudge.IsWarehouseOnly(parentModelResource) : _licensedForCubeJudge.IsLicensedForCube();

            var context = new PipelineSummaryContext(item.Id, item.Data, isWarehouseAndCube, resourceProvider);
            // The last step's schema feeds both the Columns category and the hierarchy summaries;
            // Last() throws InvalidOperationException if Steps is empty.
            var schema = _stepSchemaBuilder.GetSchema(item.Data.Steps.Last(), context.ReferenceHydrater);

            foreach (var node in PipelineProperties(item.Data, context))
                yield return node;

            // The loader builder is itself asynchronous, so its nodes are collected with the same
            // token before being wrapped in the Source category.
            yield return Category(PipelineText.Source_Heading, await _loaderSummaryBuilder.Build(item.Data.Loader, context).ToArrayAsync(cancellationToken).ConfigureAwait(false));
            yield return Category(PipelineText.Columns_Heading, OutputColumns(item.Data, schema.Columns, context));
            // Each step is summarised against its own schema rather than the final one.
            yield return new ListNode(item.Data.Steps.Select(step => _stepSummaryBuilder.Build(step, _stepSchemaBuilder.GetSchema(step, context.ReferenceHydrater), context)), true);
            yield return _relationshipsSummaryBuilder.Build(item.Data, context);
            // An empty index list still yields an Indexes heading, with no table under it.
            yield return Category(PipelineText.Indexes_Heading, _indexSummaryBuilder.Build(item.Data.UserIndexes).ToArray());
            if (context.IsWarehouseAndCube)
                yield return Category(PipelineText.Hierarchies_Heading, Hierarchies(item.Data, schema));
        }

        /// <summary>
        /// Yields the pipeline-level categories in order: design, picklist, database options,
        /// source incremental load, warehouse incremental load and script dependencies.
        /// </summary>
        private IEnumerable<ISummaryNode> PipelineProperties(IPipelineState pipeline,
            PipelineSummaryContext context)
        {
            if (context.IsWarehouseAndCube)
            {
                // NullIfEmpty turns an empty design result into null, so the ForReporting fallback
                // is used; if that flag is also false, no design category appears.
                var designNodes = _pipelineReportingDesignSummaryBuilder.Build(pipeline.Analytics).NullIfEmpty()?.ToArray();
                if (designNodes != null)
                    yield return Category(DesignSummaryHeading, designNodes);
                else if (pipeline.ForReporting)
                {
                    // The switch only changes the label; the value is always
                    // pipeline.ForReporting, which is true on this branch.
                    var analyticsText = ModellerSwitch.ShowTabularUISettings.Enabled ? PipelineText.ContextEditor_Analytics_SemanticLayer : PipelineText.ContextEditor_Analytics_ForReporting;
                    yield return Category(DesignSummaryHeading,
                        new ISummaryNode[] { new PropertyNode(analyticsText,
                        new BooleanNode(pipeline.ForReporting)) });
                }
            }

            // The picklist section exists only while this switch is enabled.
            if (ModellerCoreSwitch.EnumPipelines.Enabled)
            {
                yield return Category(ModellerText.Picklist_SectionHeading,
                        new ISummaryNode[] { new TableNode(PicklistSummary(pipeline.PicklistConfiguration)) });
            }

            // Database options are always emitted, even when the table they hold has no rows.
            yield return Category(PipelineText.Pipeline_Summary_DatabaseOptions, new ISummaryNode[] { new TableNode(_pipelineDatabaseOptionSummaryBuilder.Build(pipeline))});
            // Source incremental load is shown only when it has nodes, while warehouse incremental
            // load below is always shown.
            var schema = _sourceLoadSummaryBuilder.Build(pipeline).NullIfEmpty()?.ToArray();
            if (schema != null)
                yield return Category(ModellerText.SourceIncrementalLoad_Heading, schema);

            yield return Category(WarehouseIncrementalLoadHeading, _warehouseIncrementalLoad.Build(pipeline).ToArray());
         
            // The script-dependency row is emitted only when at least one dependency exists.
            var scriptDependencies = ScriptDependencies(pipeline.ProcessScriptDependencies).NullIfEmpty()?.ToArray();
            if (scriptDependencies != null)
                yield return new PropertyRowNode(ModellerText.UsesDatabaseScripts, new ListNode(scriptDependencies, false));
        }

        /// <summary>
        /// The enabled row is always produced; the caption row is added only for an enabled
        /// picklist.
        /// </summary>
        private static IEnumerable<PropertyRowNode> PicklistSummary(PicklistConfiguration picklistConfiguration)
        {
            yield return new PropertyRowNode(PipelineText.Label_EnablePicklist,
                new BooleanNode(picklistConfiguration.Enabled));

            if (picklistConfiguration.Enabled)
            {
                var captionColumnId = picklistConfiguration.CaptionColumn?.ColumnId;
                // With no caption column, the value becomes the empty string and the caption falls
                // back to the same-as-key text, so a picklist enabled with no caption column shows
                // an empty value captioned as same as key.
                var columnId = captionColumnId != null ? (string) captionColumnId : string.Empty;
                var columnName = picklistConfiguration.CaptionColumn?.Name;
                var caption = columnName != null ? (string) columnName : PipelineText.PicklistCaption_SameAsKey;
                yield return new PropertyRowNode(PipelineText.Label_CaptionColumn, 
                    new ValueNode(columnId) { Caption = caption });
            }
        }

        /// <summary>
        /// Nodes are ordered by their Value using a case-insensitive ordinal comparison, so
        /// differently cased entries sort together.
        /// </summary>
        private static IEnumerable<ISummaryNode> ScriptDependencies(IEnumerable<IMutableProcessScriptReferenceState> scriptDependencies)
        {
            return scriptDependencies
                .Select(d => new DomainObjectNameNode(d.Id, d.Name))
                .OrderBy(d => d.Value, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The sorter fixes the column order; each sorted entry's Column is then summarised with
        /// the shared context.
        /// </summary>
        private IReadOnlyList<ITableRowNode> OutputColumns(IPipelineState pipeline, IReadOnlyList<IColumn> columns, PipelineSummaryContext context)
        {
            return _pipelineColumnSorter.Sort(pipeline, columns)
                .Select(c => _pipelineSchemaColumnSummaryBuilder.Build(c.Column, context))
                .ToList();
        }

        /// <summary>
        /// Hierarchies are built against the last step's schema and sorted case-insensitively by
        /// their default-culture name.
        /// </summary>
        private IReadOnlyList<CollectionItemRowNode> Hierarchies(IPipelineState pipeline, IPipelineTableSchema schema)
        {
            return pipeline.Analytics.DimensionHierarchies.Select(h =>
                    new CollectionItemRowNode(h.Id, h.Name.DefaultCultureValue,
                        _hierarchySummaryBuilder.Build(h, schema)))
                .OrderBy(h => h.Caption, StringComparer.OrdinalIgnoreCase).ToList();
        }

        /// <summary>
        /// Chooses the design heading from the ShowTabularUISettings switch, the same switch that
        /// picks the analytics label.
        /// </summary>
        private static string DesignSummaryHeading
        {
            get
            {
                if (!ModellerSwitch.ShowTabularUISettings.Enabled)
                    return ModellerText.ReportingDesign;

                return ModellerText.SemanticLayerDesign;
            }
        }

        /// <summary>
        /// Uses the tabular-model wording when ShowTabularUISettings is on and the cube wording
        /// otherwise.
        /// </summary>
        private static string WarehouseIncrementalLoadHeading
        {
            get
            {
                if (!ModellerSwitch.ShowTabularUISettings.Enabled)
                    return ModellerText.WarehouseAndCubeIncrementalLoad_Heading;

                return ModellerText.WarehouseAndTabularModelIncrementalLoad_Heading;
            }
        }

        /// <summary>
        /// Wraps already-built summary nodes directly; an empty list gives a heading with no
        /// children.
        /// </summary>
        private static ISummaryNode Category(string heading, IReadOnlyList<ISummaryNode> summary)
        {
            return new CategoryNode(heading, summary);
        }

        /// <summary>
        /// Row lists are placed in an unordered table, so their incoming order is kept.
        /// </summary>
        private static ISummaryNode Category(string heading, IReadOnlyList<ITableRowNode> rows)
        {
            // With no rows, the category holds an empty child list instead of an empty table.
            if (!rows.Any())
                return new CategoryNode(heading, Array.Empty<ISummaryNode>());

            return new CategoryNode(heading, new UnorderedTableNode(rows));
        }
    }
}
