/*
 * Joins IModel with the mutable parameter and warehouse reporting provider contracts, and adds a
 * method that attaches a pipeline together with its resource Guid.
 */
using System;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Resources
{
    public interface IResourceAwareModel :
        IModel, Core.DomainModel.Parameters.IMutableParameterProvider,IOptimizeForWarehouseReportingProvider
    {
        void AddPipeline(IPipeline pipeline, Guid resourceId);
    }
}
