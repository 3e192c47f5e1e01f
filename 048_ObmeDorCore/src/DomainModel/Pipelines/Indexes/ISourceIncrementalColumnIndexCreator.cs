/*
 * Creates system indexes from derived source load settings, using both the source and the staging
 * table schema of a pipeline.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Indexes
{
    using IncrementalLoad;
    using Results;
    using System.Collections.Generic;

    public interface ISourceIncrementalColumnIndexCreator
    {
        IEnumerable<ISystemPipelineIndex> Create(
            DerivedSourceLoadSettings settings, 
            IPipelineTableSchema sourceSchema,
            IPipelineTableSchema stagingSchema);
    }
}
