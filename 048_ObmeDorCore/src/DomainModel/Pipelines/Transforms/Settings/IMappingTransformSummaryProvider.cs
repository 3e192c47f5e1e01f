/*
 * Summarizes ColumnMappingTransformSettings into an IWarehouseTransformSettingSummary through a
 * single method.
 */
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
    public interface IMappingTransformSummaryProvider
    {
        IWarehouseTransformSettingSummary SummarizeSettings(ColumnMappingTransformSettings settings);
    }
}
