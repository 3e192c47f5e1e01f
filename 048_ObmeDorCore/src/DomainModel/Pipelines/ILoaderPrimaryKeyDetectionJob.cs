/*
 * A job exposing two read-only lists of loader primary key detection jobs, one detecting from keys
 * and one from a preview; the first list holds a concrete class, the second an interface.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines;

public interface ILoaderPrimaryKeyDetectionJob : IJob
{
    IReadOnlyList<DetectLoaderPrimaryKeyFromKeysJob> DetectLoaderPrimaryKeyFromKeysJobs { get; }
    IReadOnlyList<IDetectLoaderPrimaryKeyFromPreviewJob> DetectLoaderPrimaryKeyFromPreviewJobs { get; }
}
