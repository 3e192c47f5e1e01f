/*
 * Immutable record of a model's warehouse space usage and limits, marked for use from TypeScript.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.Controllers.Helper;

[UsedInTypeScript]
public record ModelWarehouseSpaceUsedViewModel(
    long TotalUsed,
    long Pipelines,
    long System,
    long Custom,
    long Other,
    long TotalReserved,
    bool CountByAllocatedSpace,
    long Available,
    long? CurrentLimitMb,
    long? RequestedLimitMb)

{
}
