/*
 * Generates warehouse relationships for one pipeline and takes a Serilog logger for diagnostics.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    using Relational;
    using Serilog;
    using System.Collections.Generic;

    public interface IPipelineWarehouseRelationshipGenerator
    {
        IEnumerable<WarehouseRelationship> GenerateWarehouseRelationships(IPipeline pipeline, ILogger logger);
    }
}
