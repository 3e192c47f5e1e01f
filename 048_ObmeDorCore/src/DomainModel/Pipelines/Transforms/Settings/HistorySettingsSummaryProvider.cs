/*
 * Turns a HistorySettings into a summary. It passes each tracked column, and each of the five
 * fixed column settings, through one shared column summary provider, and wraps the results
 * together.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

/// <summary>
/// The container registers this as a single shared instance exposed through its interface. Its only
/// state is the provider set once in the constructor.
/// </summary>
[SingleInstance(As = new[] { typeof(IHistorySettingsSummaryProvider) })]
public class HistorySettingsSummaryProvider : IHistorySettingsSummaryProvider
{
    private IHistoryColumnSettingSummaryProvider _historyColumnSummaryProvider;

    public HistorySettingsSummaryProvider(IHistoryColumnSettingSummaryProvider historyColumnSummaryProvider)
    {
        _historyColumnSummaryProvider = historyColumnSummaryProvider;
    }

    public IWarehouseTransformSettingSummary SummarizeSettings(HistorySettings settings)
    {
        // Tracked columns are summarized in list order, and ToList turns them into a fixed
        // snapshot, so later changes to the settings do not alter this summary. Each of the other
        // five calls picks its SummarizeSettings overload at compile time from the settings type.
        return new HistorySettingSummary(
            settings.ColumnTrackingTypes.Select(_historyColumnSummaryProvider.SummarizeSettings).ToList(),
            _historyColumnSummaryProvider.SummarizeSettings(settings.RevisionColumnSettings),
            _historyColumnSummaryProvider.SummarizeSettings(settings.RevisionStartColumnSettings),
            _historyColumnSummaryProvider.SummarizeSettings(settings.RevisionEndColumnSettings),
            _historyColumnSummaryProvider.SummarizeSettings(settings.IsCurrentColumnSettings),
            _historyColumnSummaryProvider.SummarizeSettings(settings.DurationColumnSettings));
    }
}
