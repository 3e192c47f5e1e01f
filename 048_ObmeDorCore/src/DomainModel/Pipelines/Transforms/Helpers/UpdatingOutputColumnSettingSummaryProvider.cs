/*
 * Summarizes a column that updates an existing output as the name it will end up with, plus its
 * output column id.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.Relational;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers
{
    [SingleInstance]
    public class UpdatingOutputColumnSettingSummaryProvider
    {
        public UpdatingOutputColumnSettingSummary SummarizeSettings(IUpdatingOutputColumnSettings settings)
        {
            return new UpdatingOutputColumnSettingSummary(NameDependency(settings), settings.OutputColumnId.Value);
        }

        /// <summary>
        /// Uses the display name when there are no database options or when they say to use the
        /// display name for the database; otherwise it uses the explicit database name. For
        /// example, display "Sales", database "sales_amt" and the flag false give "sales_amt".
        /// </summary>
        private static string NameDependency(IUpdatingOutputColumnSettings settings)
        {
            if (settings.DatabaseOptions == null)
                return (string)settings.DisplayName;

            if (settings.DatabaseOptions.ShouldUseDisplayForDatabase)
                return (string)settings.DisplayName;

            return (string)settings.DatabaseOptions.Database;
        }
    }
}
