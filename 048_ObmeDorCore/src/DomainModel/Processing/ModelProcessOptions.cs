/*
 * Holds the parallelism limits and switches for one model processing run, with a preset default.
 * Whether columnar store tables apply is worked out from the chosen compatibility version together
 * with a global switch.
 */
using System;

namespace ObmeDor.Core.DomainModel.Processing;

public record ModelProcessOptions(
    int MaxParallelMaterializeSource,
    int MaxParallelMaterializeResult,
    bool SkipOfflineDataSourcesWhenProcessing,
    Version CompatibilityMode)
{
    private const int DefaultMaxDegreeOfSourceParallelism = 4;
    private const int DefaultMaxDegreeOfResultParallelism = 4;
    
    /// <summary>
    /// Means at most 4 parallel source and 4 parallel result materializations, offline sources not
    /// skipped, and Version2 mode; each read builds a new instance.
    /// </summary>
    public static ModelProcessOptions Default => new(DefaultMaxDegreeOfSourceParallelism, DefaultMaxDegreeOfResultParallelism, false, CompatibilityModeVersions.Version2);
}

public static class ModelProcessOptionsExtensions
{
    public static readonly Version[] CompatibilityModeOptions = new[]
    {
        CompatibilityModeVersions.Version1,
        CompatibilityModeVersions.Version2
    };
    
    public static bool ColumnarStoreTablesEnabled(this ModelProcessOptions modelProcessOptions)
    {
        // Both conditions must hold, so Version2 with the global switch off still returns false.
        return modelProcessOptions.CompatibilityMode == CompatibilityModeVersions.Version2 && ModellerCoreSwitch.CompatibilityMode.Enabled;
    }
}

public static class CompatibilityModeVersions
{
    public static readonly Version Version1 = new("1.0");

    public static readonly Version Version2 = new("2.0");
}
