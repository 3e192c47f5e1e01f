/*
 * Summarizes plain mapping column settings by wrapping the name-and-id summary from the
 * updating-output provider. The class is a single instance registered under its interface and
 * holds only that injected provider.
 */
using Autofac.AttributeExtensions;
using ObmeDor.SummaryModel;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers
{
    [SingleInstance(As = new[] { typeof(IMappingColumnSettingSummaryProvider) })]
    public class MappingColumnSettingSummaryProvider : IMappingColumnSettingSummaryProvider
    {
        private readonly UpdatingOutputColumnSettingSummaryProvider _updatingOutputColumnSettingSummaryProvider;

        public MappingColumnSettingSummaryProvider(UpdatingOutputColumnSettingSummaryProvider updatingOutputColumnSettingSummaryProvider)
        {
            _updatingOutputColumnSettingSummaryProvider = updatingOutputColumnSettingSummaryProvider;
        }

        public MappingColumnSettingSummary SummarizeSettings(MappingColumnSettings settings)
        {
            // No mapping-specific data is added, so what this summary contains depends entirely on
            // the name choice in the updating-output provider.
            return new MappingColumnSettingSummary(_updatingOutputColumnSettingSummaryProvider.SummarizeSettings(settings));
        }
    }
}
