using Xunit;

namespace ObmeDor.SummaryModel.Tests
{
    public class SummaryModelTests
    {
        // Get-only members: net48 has no init accessors outside the parts that carry IsExternalInit.
        private record ColumnClauseSummary : ClassificationClauseSummary
        {
            public ColumnClauseSummary(string column) => Column = column;
            public string Column { get; }
        }

        private record OtherClauseSummary : ClassificationClauseSummary
        {
            public OtherClauseSummary(string column) => Column = column;
            public string Column { get; }
        }

        [Fact]
        public void Summaries_compare_by_kind_and_content_so_unchanged_settings_show_no_difference()
        {
            // A data-entry loader's summary ignores its data: any two are the same.
            ILoaderSettingSummary before = new FromDataEntryLoaderDataAgnosticSettingSummary(), after = new FromDataEntryLoaderDataAgnosticSettingSummary();
            Assert.Equal(before, after);

            Assert.Equal(new RestOutputColumnSummary("c1", "Latitude"), new RestOutputColumnSummary("c1", "Latitude"));
            Assert.NotEqual(new RestOutputColumnSummary("c1", "Latitude"), new RestOutputColumnSummary("c1", "Longitude"));

            Assert.Equal(new ColumnClauseSummary("Amount"), new ColumnClauseSummary("Amount"));
            Assert.NotEqual(new ColumnClauseSummary("Amount"), new ColumnClauseSummary("Price"));
            Assert.NotEqual<ClassificationClauseSummary>(new ColumnClauseSummary("Amount"), new OtherClauseSummary("Amount"));
        }
    }
}
