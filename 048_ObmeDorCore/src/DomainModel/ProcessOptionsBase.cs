/*
 * Declares the processing switches shared by derived option types: the data load type plus flags
 * for source migration, result materialization, cube processing, offline processing and backup,
 * dependency exclusion and warehouse processing.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.Core.DomainModel
{
    [UsedInTypeScript]
    public abstract class ProcessOptionsBase
    {
        public ProcessDataLoadType ProcessDataLoadType { get; set; }
        public bool MigrateSourceData { get; set; }
        public bool MaterializeResult { get; set; }
        public bool ProcessCube { get; set; }
        public bool ProcessCubeOffline { get; set; }
        public bool BackupCube { get; set; }
        public bool ExcludeDependencies { get; set; }
        public bool ProcessWarehouse { get; set; }
    }
}
