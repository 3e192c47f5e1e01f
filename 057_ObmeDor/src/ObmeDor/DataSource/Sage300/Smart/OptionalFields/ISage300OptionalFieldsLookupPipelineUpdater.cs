/*
 * Declares an asynchronous update of a whole pipeline that takes only the pipeline and a
 * cancellation token. The Task it returns carries no result, so callers learn of completion or
 * failure only by awaiting it. Any change lands on the pipeline passed in or elsewhere.
 */
using Autofac.AttributeExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Aggregations;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;


namespace ObmeDor.DataSource.Sage300.Smart.OptionalFields
{
    /// <summary>
    /// What Sage300OptionalFieldsLookupPipelineUpdater offers its callers (written from it).
    /// </summary>
    public interface ISage300OptionalFieldsLookupPipelineUpdater
    {
        Task Update(IPipeline pipeline, CancellationToken cancellationToken);
    }
}
