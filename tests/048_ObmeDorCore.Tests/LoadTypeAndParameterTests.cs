/*
 * Checks parameter handling. A resolver finds parameters by name, a list value provider splits a
 * multi-value parameter's text into IN-clause values, and a token replacer writes a single-value
 * parameter into warehouse SQL as a literal produced by the SQL Server query generator.
 */
using System.Linq;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Relational.Query;
using ObmeDor.SqlGraph;
using ObmeDor.Warehouse.MsSqlServer;
using Pelvazo.Collections;
using Xunit;

namespace ObmeDor.Core.Tests
{
    public class LoadTypeAndParameterTests
    {
        [Fact]
        public void AParameterInAnInClauseStandsForItsCommaSeparatedValues()
        {
            // The fourth argument makes this a list parameter. The backslash escapes the second
            // comma, so the text splits into two values, not three, and the escape character is
            // dropped.
            var regions = new SystemParameter("Regions", StringDataType.Max, @"North, South\, East", true, "", "");
            var resolver = new ParameterResolver(new IParameter[] { regions });
            var values = new ParameterListValueProvider(new InClauseExpressionValueSplitter());

            var resolved = resolver.Resolve(new ParameterName("Regions")).OrThrow(new System.Exception("not resolved"));

            Assert.Equal(new[] { "North", "South, East" }, values.GetValues(resolved).ToArray());
            // An unknown name gives an empty result rather than an exception.
            Assert.False(resolver.Resolve(new ParameterName("Other")).Any());
        }

        [Fact]
        public void AParameterWithOneValueBecomesAQuotedLiteralInWarehouseSql()
        {
            var region = new SystemParameter("Region", StringDataType.Max, "North", false, "", "");
            var replacer = new ParametersSqlTokenReplacer(new ParameterResolver(new IParameter[] { region }), new ParameterTokenReplacer(),
                new ParameterListValueProvider(new InClauseExpressionValueSplitter()));
            var generator = new MsSqlServerWarehouseQuerySqlGenerator(new MsSqlServerIdentifierSqlGenerator(), new PhysicalNames(), new MsSqlServerQueryDataTypeNameGenerator());

            // The #Region# token becomes the value as an N-prefixed, quoted string literal.
            Assert.Equal("[Region] = N'North'", replacer.ReplaceTokensWithExpression("[Region] = #Region#", generator, new PhysicalNames()));
        }

        /// <summary>
        /// Casts each table id to a named id unchanged. The statement here refers to no tables that
        /// need resolving.
        /// </summary>
        private sealed class PhysicalNames : INamedTableIdResolver
        {
            public NamedTableId Resolve(ITableId tableId) => (NamedTableId)tableId;
        }
    }
}
