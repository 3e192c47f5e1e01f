/*
 * Declares one method that summarizes UnpivotSettings and returns the result through the
 * IWarehouseTransformSettingSummary interface rather than as a concrete type.
 */
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

public interface IUnpivotTransformSummaryProvider
{
    IWarehouseTransformSettingSummary SummarizeSettings(UnpivotSettings settings);
}
