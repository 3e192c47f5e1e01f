/*
 * Declares creating a bootstrapping preview job for a set of pipelines and data scripts, from a
 * preview context provider, a timestamp source and a flag for using processed data when it is
 * available.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.Core.DomainModel.Preview
{
    public interface IBootstrappingPreviewPipelinesJobFactory
    {
        IBootstrappingPreviewPipelinesJob CreateJob(
            IReadOnlyList<IPipeline> pipelines, 
            IReadOnlyList<IDataScript> dataScripts,
            IPreviewContextProvider previewContextProvider,
            IHasPreviewTimeStamp timestamp,
            bool useProcessedDataIfAvailable
        );
    }
}
