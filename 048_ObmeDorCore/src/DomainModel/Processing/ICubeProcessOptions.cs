/*
 * Declares the flags that switch cube publishing, offline processing, backup and processing.
 */
namespace ObmeDor.Core.DomainModel.Processing
{
    public interface ICubeProcessOptions : IProcessOptionsBase
    {
        bool PublishCube { get; }
        bool ProcessCubeOffline { get; }
        bool BackupCube { get; }
        bool ProcessCube { get; }
    }
}
