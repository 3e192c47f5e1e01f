/*
 * Checks that a source filter makes the round trip between the modeller form and the form sent to
 * the data source process. FetchData passes a start function to the data enumerator, and the test
 * captures that function instead of running any rows. The test then calls the function with a
 * proxy whose PrepareGetData records the filter DTO. The recorded DTO is checked, then turned back
 * through the registered IFilterClauseConverter and compared with the clauses the test started
 * from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.Filter;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters.Filter;
using SourceTableId = Pelvazo.DataSource.Api.Common.Schema.SourceTableId;
using Pelvazo.DataSourceProcess.Api.Dto;
using Pelvazo.DataSourceProcess.Api.Proxies;
using Serilog;
using Xunit;
using Dto = Pelvazo.DataSourceProcess.Api.Dto.Filter;

namespace ObmeDor.UI.Tests
{
    public class DataSourceFilterTransferTests
    {
        // A source table's filter ("Name has a value and Code starts with A") goes to the data-source process with the
        // table request the data fetcher prepares (the product's registered fetcher and converters), and reads back the same.
        [Fact]
        public void A_source_filter_reaches_the_data_source_process_in_its_transfer_form_and_reads_back_the_same()
        {
            // The start function is captured here; it is the part of the fetch that sends the
            // table request, including the filter.
            Func<IBasicDataSourceTableProxy, CancellationTokenId, BatchOptions, CancellationToken, Task<EnumerableRequestId>> start = null;
            var enumerator = new Mock<IDataSourceProxyDataEnumerator>();
            // The setup accepts any arguments, keeps only the start function and returns no rows,
            // so nothing is fetched.
            enumerator.Setup(e => e.GetEnumerable(
                    It.IsAny<IDataSourceProxyConnectionInfo>(), It.IsAny<ILogger>(),
                    It.IsAny<Func<IBasicDataSourceTableProxy, CancellationTokenId, BatchOptions, CancellationToken, Task<EnumerableRequestId>>>(),
                    It.IsAny<Func<IBasicDataSourceTableProxy, EnumerableRequestId, int, CancellationToken, Task<CompressedBatchOfRows>>>(),
                    It.IsAny<Func<IBasicDataSourceTableProxy, EnumerableRequestId, CancellationToken, Task>>(),
                    It.IsAny<CancellationToken>()))
                .Callback((IDataSourceProxyConnectionInfo _, ILogger _, Func<IBasicDataSourceTableProxy, CancellationTokenId, BatchOptions, CancellationToken, Task<EnumerableRequestId>> s,
                    Func<IBasicDataSourceTableProxy, EnumerableRequestId, int, CancellationToken, Task<CompressedBatchOfRows>> _,
                    Func<IBasicDataSourceTableProxy, EnumerableRequestId, CancellationToken, Task> _, CancellationToken _) => start = s)
                .Returns(Enumerable.Empty<IDataRow>());
            // The builder comes from ModellerModuleContainerTests.PluginContainer, and the two
            // instances registered next take over their services because Autofac resolves the last
            // registration.
            var builder = ModellerModuleContainerTests.PluginContainer();
            builder.RegisterInstance(enumerator.Object).As<IDataSourceProxyDataEnumerator>();
            // Any data source gets an empty effective settings collection, so the settings take no
            // part in the request.
            builder.RegisterInstance(Mock.Of<IEffectiveDataSourceSettingsProvider>(p =>
                    p.EffectiveSettings(It.IsAny<IConfiguredDataSource>(), It.IsAny<IDataSourceSettingOverrides>(), It.IsAny<CancellationToken>())
                    == new DataSourceSettingCollection(new IDataSourceSetting[0], new Version(1, 0))))
                .As<IEffectiveDataSourceSettingsProvider>();
            var container = builder.Build();
            var dataSource = new Mock<IConfiguredDataSource>();
            // CompanyOptions is null, so the fetch does not depend on company options.
            dataSource.Setup(d => d.Capabilities.CompanyOptions).Returns((Pelvazo.DataSource.Api.Metadata.Model.ICompanyOptions)null);
            // The filter is an And group of two clauses: Name has a value, and Code starts with
            // "A".
            var filter = new ClauseGroup<IClause>(LogicalOperator.And, new IFilterNode<IClause>[]
            {
                new UnaryStringClause("Name", false, UnaryStringOperator.HasValue),
                new SubstringClause("Code", false, SubstringOperator.StartsWith, new LiteralSubstring("A"))
            });

            // The fetch result is never enumerated; the callback has already run because FetchData
            // calls GetEnumerable before it returns.
            container.Resolve<IDataSourceDataFetcher>().FetchData(dataSource.Object, new SourceTableId("dbo", "Customer"),
                DataSourceSettingOverrides.None(), new ObmeDor.DataSource.Schema.IRowRequestColumn[0], filter, null, Mock.Of<ILogger>(), CancellationToken.None);
            Dto.ClauseGroup<Dto.FilterClause> sent = null;
            var proxy = new Mock<IBasicDataSourceTableProxy>();
            proxy.Setup(p => p.PrepareGetData(It.IsAny<TableId>(), It.IsAny<Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection>(), It.IsAny<IReadOnlyList<ColumnNameAndDataType>>(),
                    It.IsAny<Dto.ClauseGroup<Dto.FilterClause>>(), It.IsAny<int?>(), It.IsAny<BatchOptions>(), It.IsAny<CancellationTokenId>(), It.IsAny<CancellationToken>()))
                .Callback((TableId _, Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection _, IReadOnlyList<ColumnNameAndDataType> _, Dto.ClauseGroup<Dto.FilterClause> f, int? _, BatchOptions _, CancellationTokenId _, CancellationToken _) => sent = f)
                .ReturnsAsync(EnumerableRequestId.New());
            // Calling the captured function with this proxy makes PrepareGetData run, and the
            // filter it receives is recorded in sent.
            start(proxy.Object, new CancellationTokenId(Guid.NewGuid()), new BatchOptions(), CancellationToken.None).Wait();

            // Each child node holds one clause in order, so index 0 is the Name clause and index 1
            // is the Code clause.
            var clauses = sent.ChildNodes.Select(n => n.Clause).ToList();
            // The group operator travels as the text "And".
            Assert.Equal("And", sent.GroupOperator);
            // The transfer form has no HasValue: "has a value" travels as "not null, empty or white space".
            Assert.Equal((Dto.FilterClauseOperator.IsWhiteSpace, true, "Name"), (clauses[0].ClauseOperator, clauses[0].Not, clauses[0].ColumnName));
            // StartsWith becomes BeginsWith, and the literal "A" is the single value in its
            // literal expression.
            Assert.Equal((Dto.FilterClauseOperator.BeginsWith, false, "A"), (clauses[1].ClauseOperator, clauses[1].Not, clauses[1].Expression.LiteralExpression.Single().Value.String));
            // Match keeps the leaf clauses and maps any nested group to null; this filter has no
            // nested groups.
            var back = container.Resolve<IFilterClauseConverter>().FromSerializationModel(sent).Children.Select(c => c.Match(clause => clause, group => null)).ToList();
            var hasValue = Assert.IsType<UnaryStringClause>(back[0]);
            // IsWhiteSpace with Not set converts back to HasValue with Not cleared, so the
            // original clause comes back unchanged.
            Assert.Equal((UnaryStringOperator.HasValue, false, "Name"), (hasValue.Operator, hasValue.Not, hasValue.ColumnName));
            var startsWith = Assert.IsType<SubstringClause>(back[1]);
            // The Code clause converts back from BeginsWith to StartsWith.
            Assert.Equal(SubstringOperator.StartsWith, startsWith.Operator);
        }
    }
}
