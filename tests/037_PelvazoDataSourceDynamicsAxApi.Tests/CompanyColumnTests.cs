/*
 * Checks which column the company column providers pick from a list of candidate names. The choice
 * depends on whether the judge reports a source built from the dbo.DATAAREA table.
 */
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DataSource.DynamicsAx.Api.CompanyColumn;
using Pelvazo.DataSource.DynamicsAx.Api.Schema;
using Xunit;

namespace Pelvazo.DataSource.DynamicsAx.Api.Tests
{
    public class CompanyColumnTests
    {
        /// <summary>
        /// The candidates are an exact DATAAREAID, a name ending in DATAAREAID and a name that only
        /// starts like it.
        /// </summary>
        private static readonly string[] Columns = { "ID", "XDATAAREAID", "DATAAREA", "DATAAREAID" };

        [Fact]
        public void A_source_built_from_the_company_table_uses_its_ID_column()
        {
            // The judge holds its own id, built apart from the one the providers compare against.
            var judge = new SourceSchemaIsCreatedFromTableJudge(new VirtualTableId("dbo", "DATAAREA"));

            Assert.Equal("ID", new CompanyColumnProvider(judge).SelectBestCandidate(Columns));
            Assert.Equal("ID", new LookupSourceCompanyColumnProvider(judge).SelectBestCandidate(Columns));
            // For a source built from that table, DATAAREAID does not count as a company column.
            Assert.False(new CompanyColumnProvider(judge).IsCompanyColumn("DATAAREAID"));
        }

        [Fact]
        public void Other_sources_prefer_an_exact_company_column_and_lookups_also_take_a_suffix()
        {
            var judge = new SourceSchemaIsCreatedFromTableJudge(AxSchema.VirtualDataAreaList.Id.ToVirtual());

            Assert.Equal("DATAAREAID", new CompanyColumnProvider(judge).SelectBestCandidate(Columns));
            // The plain provider needs the exact name, so a name that only ends in DATAAREAID
            // gives null.
            Assert.Null(new CompanyColumnProvider(judge).SelectBestCandidate(new[] { "XDATAAREAID" }));
            // A lookup provider prefers DATAAREA over XDATAAREAID, but it falls back to the
            // suffixed name when nothing better is present.
            Assert.Equal("DATAAREA", new LookupSourceCompanyColumnProvider(judge).SelectBestCandidate(new[] { "XDATAAREAID", "DATAAREA" }));
            Assert.Equal("XDATAAREAID", new LookupSourceCompanyColumnProvider(judge).SelectBestCandidate(new[] { "ID", "XDATAAREAID" }));
            Assert.True(new LookupSourceCompanyColumnProvider(judge).IsCompanyColumn("XDATAAREA"));
        }
    }
}
