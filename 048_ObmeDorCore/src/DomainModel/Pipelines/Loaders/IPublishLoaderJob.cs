/*
 * Describes a pipeline job that exposes an exception, which may be null.
 */
using System;
using JetBrains.Annotations;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IPublishLoaderJob :
    IPipelineJob
{
    [CanBeNull]
    Exception Exception { get; }
}
