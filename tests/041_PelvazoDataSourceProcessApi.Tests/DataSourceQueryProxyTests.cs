using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Api.Dto;
using Pelvazo.DataSourceProcess.Api.Dto.Filter;
using Pelvazo.DataSourceProcess.Api.Proxies;
using Pelvazo.DataSourceProcess.Api.Realms;
using Pelvazo.Wamp.Tests;
using Xunit;

namespace Pelvazo.DataSourceProcess.Api.Tests;

public class DataSourceQueryProxyTests
{
    /// <summary>The data-source process's side: remembers what it was asked and waits on the caller's token.</summary>
    private sealed class DataSourceQuery : IDataSourceQueryProxy
    {
        public readonly EnumerableRequestId RequestId = EnumerableRequestId.New();
        public CancellationTokenId ReceivedCancellationTokenId;
        public ClauseGroup<FilterClause> ReceivedFilter;
        public EnumerableRequestId ReceivedRequestId;
        public readonly TaskCompletionSource<bool> BatchCanceled = new TaskCompletionSource<bool>();

        public Task<EnumerableRequestId> PrepareGetData(string query, DataSourceSettingCollection settings, IEnumerable<QueryArgument> arguments,
            ClauseGroup<FilterClause> filter, int? rowCount, BatchOptions batchOptions, CancellationTokenId cancellationTokenId, CancellationToken cancellationToken)
        {
            ReceivedFilter = filter;
            ReceivedCancellationTokenId = cancellationTokenId;
            return Task.FromResult(RequestId);
        }

        public async Task<CompressedBatchOfRows> GetBatchOfRows(EnumerableRequestId requestId, int batchNumber, CancellationToken cancellationToken)
        {
            ReceivedRequestId = requestId;
            try
            {
                await Task.Delay(Timeout.Infinite, cancellationToken);
                return null;
            }
            catch (OperationCanceledException)
            {
                BatchCanceled.TrySetResult(true);
                throw;
            }
        }

        public Task<IReadOnlyList<SourceColumn>> QueryColumns(string query, DataSourceSettingCollection settings, IEnumerable<QueryArgument> arguments,
            CancellationTokenId cancellationTokenId, CancellationToken cancellationToken) => throw new NotSupportedException();

        public Task FinishGetData(EnumerableRequestId requestId, CancellationToken cancellationToken) => throw new NotSupportedException();
    }

    [Fact]
    public async Task A_query_prepared_in_the_data_source_process_is_read_by_its_id_and_a_canceled_read_stops_there()
    {
        using var router = new RouterFixture(new RouterFixture.TokenProvider(DataSourceRealms.IsDataSourceRealm));
        var realm = DataSourceRealms.DataSourceRealm(Guid.NewGuid());
        var process = router.Router.CreateChannel(realm, RouterFixture.GatewayToken);
        await process.Open().Within();
        var dataSource = new DataSourceQuery();
        await process.RealmProxy.Services.RegisterCallee(dataSource).Within();
        var host = router.Router.CreateChannel(realm, RouterFixture.ConsumerToken);
        await host.Open().Within();
        var proxy = host.RealmProxy.Services.GetCalleeProxy<IDataSourceQueryProxy>();
        var cancellationTokenId = CancellationTokenId.New();
        var filter = new ClauseGroup<FilterClause>
        {
            GroupOperator = "And",
            ChildNodes = new List<ClauseNode<FilterClause>>
            {
                new() { NodeType = ClauseNodeType.Clause, Clause = new FilterClause { ColumnName = "DATAAREAID", ClauseOperator = FilterClauseOperator.In, Not = true } }
            }
        };

        var requestId = await proxy.PrepareGetData("SELECT 1", new DataSourceSettingCollection(), Enumerable.Empty<QueryArgument>(), filter, null,
            new BatchOptions(), cancellationTokenId, CancellationToken.None).Within();
        using var cancellation = new CancellationTokenSource();
        var read = proxy.GetBatchOfRows(requestId, 0, cancellation.Token);
        await WaitUntil(() => dataSource.ReceivedRequestId != null);
        cancellation.Cancel();

        Assert.Equal(dataSource.RequestId, requestId);
        Assert.Equal(cancellationTokenId, dataSource.ReceivedCancellationTokenId);
        Assert.Equal(FilterClauseOperator.In, dataSource.ReceivedFilter.ChildNodes.Single().Clause.ClauseOperator);
        Assert.Equal(requestId, dataSource.ReceivedRequestId);
        await Assert.ThrowsAnyAsync<OperationCanceledException>(() => read.Within());
        Assert.True(await dataSource.BatchCanceled.Task.Within());
    }

    private static async Task WaitUntil(Func<bool> condition)
    {
        for (var i = 0; i < 200 && !condition(); i++)
            await Task.Delay(50);
    }
}
