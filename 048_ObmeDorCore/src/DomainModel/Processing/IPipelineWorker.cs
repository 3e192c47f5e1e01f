/*
 * Declares two synchronous pipeline operations, Publish and MaterializeResult, each taking a
 * Serilog logger, model process options and a cancellation token.
 */
using System.Threading;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using Pelvazo.Reactive;
using Serilog;
using ObmeDor.Core.DomainModel.Processing.Jobs;

namespace ObmeDor.Core.DomainModel.Processing
{
    public interface IPipelineWorker
    {
        void Publish(IPipeline pipeline, ILogger logger, ModelProcessOptions modelProcessOptions, CancellationToken cancellationToken);
        /// <summary>
        /// Has the same parameters as Publish, plus a MaterializeResultInfo that comes right after
        /// the pipeline.
        /// </summary>
        void MaterializeResult(IPipeline pipeline, MaterializeResultInfo materializeInfo, ILogger logger, ModelProcessOptions modelProcessOptions, CancellationToken cancellationToken);
    }
}
