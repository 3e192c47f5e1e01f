/*
 * Turns settings for a column that a step creates into its database name, cast to string, and its
 * output column id; it keeps no state.
 */
using Autofac.AttributeExtensions;
using NodaTime;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.Relational;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers
{
    [SingleInstance]
    public class CreatingOutputColumnSettingSummaryProvider
    {
        public CreatingOutputColumnSettingSummary SummarizeSettings(ICreatingOutputColumnSettings settings)
        {
            return new CreatingOutputColumnSettingSummary((string)settings.Name.Database, settings.OutputColumnId.Value);
        }
    }
}
