using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.Core.DomainModel.Source;

/// <summary>
/// Wrapper for incremental load settings.
/// </summary>
/// <param name="DefaultIncrementalType">The selected default incremental load type.</param>
/// <param name="QuickIncrementalType">The selected quick incremental load type.</param>
public record ConfiguredWarehouseAndCubeIncrementalSettings(
    IncrementalLoadType DefaultIncrementalType,
    IncrementalLoadType QuickIncrementalType);
