/*
 * Bundles the cube-related settings (load type plus publish, offline, backup and process flags) so
 * cube code can take them without the full ProcessOptions.
 */
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.Core.Cube;

public record CubeProcessOptions(
    ProcessDataLoadType ProcessDataLoadType,
    bool PublishCube,
    bool ProcessCubeOffline,
    bool BackupCube,
    bool ProcessCube)
{
    /// <summary>
    /// Copies the five matching properties one for one, so the fields keep the same meanings as in
    /// the source ProcessOptions.
    /// </summary>
    public static CubeProcessOptions FromProcessOptions(ProcessOptions processOptions) =>
        new(
            processOptions.ProcessDataLoadType,
            processOptions.PublishCube,
            processOptions.ProcessCubeOffline,
            processOptions.BackupCube,
            processOptions.ProcessCube);
}
