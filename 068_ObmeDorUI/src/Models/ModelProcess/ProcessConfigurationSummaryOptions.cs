/*
 * Internal enum naming the options a process configuration summary can show, each with an explicit
 * number from 0 to 7.
 */
namespace ObmeDor.UI.Models.ModelProcess
{
    internal enum ProcessConfigurationSummaryOptions
    {
        MigrateSourceData = 0,

        ProcessDataLoadType = 1,

        NoWarehouse = 2,

        ProcessCubeOffline = 3,

        BackupCube = 4,

        NoCube = 5,

        MaterializeResult = 6,

        ExcludeDependencies = 7,
    }
}
