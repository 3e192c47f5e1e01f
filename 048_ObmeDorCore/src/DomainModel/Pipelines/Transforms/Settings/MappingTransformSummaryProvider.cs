/*
 * Summarizes column mapping transform settings. Each column setting goes through a shared column
 * summary provider, and the results are collected in order into a fixed list.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

/// <summary>
/// The container registers this as one shared instance, exposed only through its interface.
/// </summary>
[SingleInstance(As = new[] { typeof(IMappingTransformSummaryProvider) })]
public class MappingTransformSummaryProvider : IMappingTransformSummaryProvider
{
    private IMappingColumnSettingSummaryProvider _mappingColumnSummaryProvider;

    public MappingTransformSummaryProvider(IMappingColumnSettingSummaryProvider mappingColumnSummaryProvider)
    {
        _mappingColumnSummaryProvider = mappingColumnSummaryProvider;
    }

    public IWarehouseTransformSettingSummary SummarizeSettings(ColumnMappingTransformSettings settings)
    {
        return new ColumnMappingTransformSettingSummary(
            settings.ColumnSettings.Select(m => _mappingColumnSummaryProvider.SummarizeSettings(m)).ToList());
    }
}
