/*
 * Default is the zero value, so an unset field of this type reads as Default rather than
 * OptimizedForWarehouse.
 */
namespace ObmeDor.UI.Copilot.PipelineSummary;

public enum CWarehouseDesign
{
    Default,
    OptimizedForWarehouse,
}
