/*
 * Summarizes SQL column settings by wrapping the output-column summary from the updating-output
 * provider, so the reported name follows that provider's display-versus-database rule.
 */
using Autofac.AttributeExtensions;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers
{
    [SingleInstance]
    public class SqlCommonSettingSummaryProvider
    {
        private readonly UpdatingOutputColumnSettingSummaryProvider _updatingOutputColumnSettingSummaryProvider;

        public SqlCommonSettingSummaryProvider(UpdatingOutputColumnSettingSummaryProvider updatingOutputColumnSettingSummaryProvider)
        {
            _updatingOutputColumnSettingSummaryProvider = updatingOutputColumnSettingSummaryProvider;
        }

        public SqlColumnSettingSummary SummarizeSettings(SqlColumnSettings settings)
        {
            // Only the output column's name and id reach the summary.
            return new SqlColumnSettingSummary(_updatingOutputColumnSettingSummaryProvider.SummarizeSettings(settings));
        }
    }
}
