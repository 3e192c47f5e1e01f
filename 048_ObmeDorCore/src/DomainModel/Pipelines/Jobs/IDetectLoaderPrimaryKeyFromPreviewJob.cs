/*
 * A job that exposes two parts as properties, a loader preview job and a job that detects the
 * loader primary key from data.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    using ObmeDor.Core.Jobs;
    using Loaders;
    using Preview;
    using Relational.Profiling;
    using Updaters;

    public interface IDetectLoaderPrimaryKeyFromPreviewJob : IJob
    {
        IPreviewLoaderJob PreviewLoaderJob { get; }
        DetectLoaderPrimaryKeyFromDataJob DetectLoaderPrimaryKeyFromDataJob { get; }
    }
}
