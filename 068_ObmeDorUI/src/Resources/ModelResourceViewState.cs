/*
 * View state for a model resource that also carries the data source resources and the optional
 * date pipeline resource loaded for the simple model view. Both are fixed when the object is
 * constructed.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using Pelvazo.Web.Core.Resources;

namespace ObmeDor.UI.Resources
{
    internal class ModelResourceViewState
        : ModellerResourceViewState<ModelResource>, IModelResourceViewState
    {
        public ModelResourceViewState(ModelResource resource, 
                                      ViewStateKey viewStateKey, 
                                      IReadOnlyList<DataSourceResource> dataSourceResources,
                                      PipelineResource datePipelineResource)
            : base(resource, viewStateKey)
        {
            DataSourceResources = dataSourceResources;
            DatePipelineResource = datePipelineResource;
        }

        public IReadOnlyList<DataSourceResource> DataSourceResources { get; }

        /// <summary>
        /// Null when no date pipeline applies. The date pipeline saver and context both check for
        /// this.
        /// </summary>
        public PipelineResource DatePipelineResource { get; }

    }
}
