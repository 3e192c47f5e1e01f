/*
 * Summarises a published pipeline resource on the same pipeline base as the editable variant,
 * differing only in how property nodes are built. The published properties builder receives the
 * whole resource, typed by its pipeline state, rather than just its Properties. The parent model
 * lookup matches the editable pipeline builder. All other constructor dependencies go straight to
 * the base.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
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
    /// Marks this builder as the implementation for PublishedPipelineResource.
    /// </summary>
    [ImplementationFor(typeof(PublishedPipelineResource))]
    public class PublishedPipelineResourceSummaryBuilder : BasePipelineResourceSummaryBuilder<PublishedPipelineResource>
    {
        IPublishedResourcePropertiesSummaryBuilder propertiesBuilder;

        public PublishedPipelineResourceSummaryBuilder(IPublishedResourcePropertiesSummaryBuilder propertiesBuilder, IStepSummaryBuilder stepSummaryBuilder, IPipelineSchemaColumnSummaryBuilder pipelineSchemaColumnSummaryBuilder, IRelationshipsSummaryBuilder relationshipsSummaryBuilder, IHierarchySummaryBuilder hierarchySummaryBuilder, LoaderSummaryBuilder loaderSummaryBuilder, WarehouseIncrementalLoadSummaryBuilder warehouseIncrementalLoad, SourceLoadSummaryBuilder sourceLoadSummaryBuilder, IPipelineDatabaseOptionSummaryBuilder pipelineDatabaseOptionSummaryBuilder, IPipelineColumnSorter pipelineColumnSorter, IPipelineReportingDesignSummaryBuilder pipelineReportingDesignSummaryBuilder, IWarehouseOnlyModelResourceJudge warehouseOnlyModelJudge, ILicensedForCubeJudge licensedForCubeJudge, IIndexSummaryBuilder indexSummaryBuilder, Core.DomainModel.Pipelines.Steps.IStepSchemaBuilder stepSchemaBuilder, IResourceIconProvider iconProvider)
            : base(stepSummaryBuilder, pipelineSchemaColumnSummaryBuilder, relationshipsSummaryBuilder, hierarchySummaryBuilder, loaderSummaryBuilder, warehouseIncrementalLoad, sourceLoadSummaryBuilder, pipelineDatabaseOptionSummaryBuilder, pipelineColumnSorter, pipelineReportingDesignSummaryBuilder, warehouseOnlyModelJudge, licensedForCubeJudge, indexSummaryBuilder, stepSchemaBuilder, iconProvider)
        {
            this.propertiesBuilder = propertiesBuilder;
        }

        protected override IEnumerable<ISummaryNode> ResourcePropertiesSummary(PublishedPipelineResource resource)
        {
            // The type argument IPipelineState names the state type the published builder reads
            // from the resource. The published process-script builder passes
            // IMutableProcessScriptState here instead.
            return propertiesBuilder.Build<IPipelineState>(resource);
        }

        protected override IModelResourceBase ParentModelResource(PublishedPipelineResource resource, ISummaryResourceProvider resourceProvider)
        {
            
            // Same lookup as for editable pipelines. The ModelResource above this resource, found
            // through the provider, becomes the parent model.
            return SummaryResourceProvider.GetAscendantResource<ModelResource>(resourceProvider, resource);
           
        }
    }
}
