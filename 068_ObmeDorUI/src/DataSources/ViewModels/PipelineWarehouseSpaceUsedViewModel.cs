/*
 * An immutable record holding one total and six per-area space-used counts, all as long values.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UI.DataSources.ViewModels;

[UsedInTypeScript]
public record PipelineWarehouseSpaceUsedViewModel(
    long TotalUsed,
    long Staging,
    long History,
    long Rest,
    long Warehouse,
    long Preview,
    long Processing);
