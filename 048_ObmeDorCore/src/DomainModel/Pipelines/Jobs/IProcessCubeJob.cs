/*
 * A job that reports whether it is processing the cube, and exposes a cube message provider, an
 * Exception and the storage engine.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    using GarmeFen.Core.Resources.DataSources;
    using ObmeDor.Core.Jobs;
    using Processing.Jobs;
    using System;

    public interface IProcessCubeJob : IJob
    {
        bool IsProcessingCube();

        ICubeMessageProvider CubeMessageProvider { get; }
        
        Exception Exception { get; }

        StorageEngine StorageEngine { get; }
    }
}
