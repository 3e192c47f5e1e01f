/*
 * Checks the source filter clause that an incremental load builds from the source's
 * timestamp-column settings and the last stored timestamp. A helper passes both to the timestamp
 * filter clause provider. The tests then read the resulting clause's column, operator, negation
 * and literal value.
 */
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.Core.IncrementalLoad;
using Pelvazo.DataSource.Api.Metadata.Model;
using Xunit;

namespace ObmeDor.Core.Tests
{
    public class IncrementalLoadFilterTests
    {
        /// <summary>
        /// Builds the clause the way a load does. A null settings argument goes to
        /// IncrementalLoadTimestampColumnSettings.From unchanged.
        /// </summary>
        private static LoaderClause ChangedRowsClause(SourceIncrementalLoadTimestampColumnSettings sourceSettings, string lastTimestamp) =>
            new DataSourceTimestampFilterClauseProvider().GenerateSourceFilterClause(
                IncrementalLoadTimestampColumnSettings.From(sourceSettings),
                new IncrementalTimestamp(lastTimestamp));

        [Fact]
        public void ChangedRowsQueryFiltersOnTheConfiguredTimestampColumnAndOperator()
        {
            var clause = ChangedRowsClause(
                new SourceIncrementalLoadTimestampColumnSettings("ModifiedAt", SourceTimestampComparisonOperator.GreaterThanOrEqualTo),
                "2024-03-05 10:00:00");

            Assert.Equal("ModifiedAt", clause.ColumnName);
            Assert.Equal(OperatorType.GreaterThanOrEqual, clause.Operator);
            Assert.False(clause.Not);
            // The last timestamp comes back as the same string in a literal expression, not parsed
            // or reformatted.
            Assert.Equal("2024-03-05 10:00:00", Assert.IsType<LiteralLoaderClauseExpression>(clause.ValueExpression).Value);
        }

        [Fact]
        public void SourceWithoutTimestampSettingsComparesStrictlyGreater()
        {
            // With no settings, the operator falls back to strictly greater-than, so a row stamped
            // exactly at the last timestamp is not matched.
            Assert.Equal(OperatorType.GreaterThan, ChangedRowsClause(null, "1").Operator);
        }
    }
}
