/*
 * Builds an unpivot summary by passing the pivot setting and every unpivot, measure and
 * pass-through column setting through one injected column summary provider, whose
 * SummarizeSettings overload is picked by each setting's static type. ToList materializes each
 * group at once, in the order of the settings collections, so the summary does not re-run the
 * provider whenever it is enumerated later.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings {
    [SingleInstance(As = new[] {typeof(IUnpivotTransformSummaryProvider)})]
    public class UnpivotTransformSummaryProvider : IUnpivotTransformSummaryProvider {
        private readonly IUnpivotColumnSettingSummaryProvider _unpivotColumnSettingSummaryProvider;
        public UnpivotTransformSummaryProvider(IUnpivotColumnSettingSummaryProvider unpivotColumnSettingSummaryProvider) {
            _unpivotColumnSettingSummaryProvider = unpivotColumnSettingSummaryProvider;
        }
        
        public IWarehouseTransformSettingSummary SummarizeSettings(UnpivotSettings settings) {
            return new UnpivotSettingSummary(
                settings.UnpivotColumnSettings.Select(s => _unpivotColumnSettingSummaryProvider.SummarizeSettings(s)).ToList(),
                _unpivotColumnSettingSummaryProvider.SummarizeSettings(settings.PivotColumnSettings),
                settings.MeasureColumnSettings.Select(s => _unpivotColumnSettingSummaryProvider.SummarizeSettings(s)).ToList(),
                settings.PassThroughColumnSettings.Select(s => _unpivotColumnSettingSummaryProvider.SummarizeSettings(s)).ToList()
                );
        }
    }
}
