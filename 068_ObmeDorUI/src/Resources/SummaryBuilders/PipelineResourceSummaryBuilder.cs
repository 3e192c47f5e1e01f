/*
 * Summarises an editable pipeline resource by supplying the two hooks the generic pipeline summary
 * base leaves open. These are the property nodes built from the resource's Properties and the
 * model resource that owns the pipeline. Every other dependency the constructor receives is passed
 * to the base unchanged, so only the properties builder is kept here.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using ObmeDor.UI.Models;
using ObmeDor.UI.Models.Loader;
using ObmeDor.UI.Models.Pipeline;
using ObmeDor.UI.Models.Relationship;
using ObmeDor.UI.Models.Step.SummaryBuilders;
using ObmeDor.UI.ModelServers;
using ObmeDor.UI.Processing;
using Pelvazo.Web.Core.Models;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Resources.SummaryBuilders
{
    /// <summary>
    /// Marks this builder as the implementation for PipelineResource.
    /// </summary>
    [ImplementationFor(typeof(PipelineResource))]
    public class PipelineResourceSummaryBuilder : BasePipelineResourceSummaryBuilder<PipelineResource>
    {
        IResourcePropertiesSummaryBuilder propertiesSummaryBuilder;

        public PipelineResourceSummaryBuilder(IResourcePropertiesSummaryBuilder propertiesSummaryBuilder, IStepSummaryBuilder stepSummaryBuilder, IPipelineSchemaColumnSummaryBuilder pipelineSchemaColumnSummaryBuilder, IRelationshipsSummaryBuilder relationshipsSummaryBuilder, IHierarchySummaryBuilder hierarchySummaryBuilder, LoaderSummaryBuilder loaderSummaryBuilder, WarehouseIncrementalLoadSummaryBuilder warehouseIncrementalLoad, SourceLoadSummaryBuilder sourceLoadSummaryBuilder, IPipelineDatabaseOptionSummaryBuilder pipelineDatabaseOptionSummaryBuilder, IPipelineColumnSorter pipelineColumnSorter, IPipelineReportingDesignSummaryBuilder pipelineReportingDesignSummaryBuilder, IWarehouseOnlyModelResourceJudge warehouseOnlyModelJudge, ILicensedForCubeJudge licensedForCubeJudge, IIndexSummaryBuilder indexSummaryBuilder, Core.DomainModel.Pipelines.Steps.IStepSchemaBuilder stepSchemaBuilder, IResourceIconProvider iconProvider)
            : base(stepSummaryBuilder, pipelineSchemaColumnSummaryBuilder, relationshipsSummaryBuilder, hierarchySummaryBuilder, loaderSummaryBuilder, warehouseIncrementalLoad, sourceLoadSummaryBuilder, pipelineDatabaseOptionSummaryBuilder, pipelineColumnSorter, pipelineReportingDesignSummaryBuilder, warehouseOnlyModelJudge, licensedForCubeJudge, indexSummaryBuilder, stepSchemaBuilder, iconProvider)
        {
            this.propertiesSummaryBuilder = propertiesSummaryBuilder;
        }

        protected override IEnumerable<ISummaryNode> ResourcePropertiesSummary(PipelineResource resource)
        {
            // Only the Properties object is passed, unlike the published pipeline builder, which
            // hands over the whole resource.
            return propertiesSummaryBuilder.Build(resource.Properties);
        }

        protected override IModelResourceBase ParentModelResource(PipelineResource resource, ISummaryResourceProvider resourceProvider)
        {
            
            // Looks up the ModelResource this pipeline sits under, through the resource provider,
            // and returns it as the parent model.
            return SummaryResourceProvider.GetAscendantResource<ModelResource>(resourceProvider, resource);
           
        }
    }
}
