/*
 * Runs the background picklist refresher twice against a fetcher mock whose speed is switched by a
 * captured flag. Results are read back from a real PicklistRefreshStatusStore and from a
 * repository mock that captures the stored picklist. The first run has a 50 ms timeout while the
 * fetch waits forever, so it ends in cancellation. The second run has the flag off and a
 * one-minute timeout, so it gets one row at once.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Persistence;
using Moq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Picklists;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.Helper;
using ObmeDor.UICore;
using Xunit;

namespace ObmeDor.UI.Tests;

public class PicklistMemberRefresherTests
{
    // The background picklist refresh (PicklistController.RefreshPicklist) runs through the member refresher: a fetch
    // that outlives the timeout is recorded as timed out, a later one stores the members and is recorded as successful.
    [Fact]
    public async Task A_refresh_stores_the_fetched_members_and_the_status_store_records_timeouts_and_successes()
    {
        // An integer key column; the pipeline's primary-key reference points at it, and that is
        // why the stored Kind is expected to be Integer.
        var key = new Column(new ColumnId("Code"), new DisplayName("Code"), new IntegerDataType());
        var pipelineId = DomainObjectId.New();
        var pipeline = Mock.Of<IPipeline>(p => p.Id == pipelineId
                                               && p.Schema == new PipelineTableSchema(new IColumn[] { key })
                                               && p.Analytics.PrimaryKeyColumnReference == new LocalColumnReference(key));
        // One row, caption "North" as a string and value 1 as an integer. The assertion expects
        // the value as the text "1".
        IReadOnlyList<EnumRow> rows = new[] { new EnumRow(new DataTypeWithValue(StringDataType.Default, "North"), new DataTypeWithValue(new IntegerDataType(), 1)) };
        var slow = true;
        var fetcher = new Mock<IPipelinePicklistFetcher>();
        // The delegate reads slow at call time, so flipping it between runs changes the fetch
        // without a new setup. While slow is true, the fetch only ends when the token it receives
        // is cancelled.
        fetcher.Setup(f => f.FetchEnumMembers(pipeline, It.IsAny<CancellationToken>()))
               .Returns(async (IPipeline _, CancellationToken token) => { if (slow) await Task.Delay(Timeout.Infinite, token); return rows; });
        var modelId = Guid.NewGuid();
        UserPicklist stored = null;
        var repository = new Mock<IPicklistRepository>();
        // Captures the picklist handed to UpdatePicklist for this model; stored stays null if it
        // is never called.
        repository.Setup(r => r.UpdatePicklist(modelId, It.IsAny<UserPicklist>())).Callback((Guid _, UserPicklist p) => stored = p);
        var statusStore = new PicklistRefreshStatusStore();
        // The background runner is a bare mock; the test calls Run directly on the refresher.
        var background = new BackgroundPicklistMemberRefresher(Mock.Of<IModellerViewScopedBackgroundRunner>(),
            new PicklistMemberRefresher(fetcher.Object, repository.Object, statusStore));

        // ThrowsAnyAsync also accepts derived types such as the TaskCanceledException raised by
        // Task.Delay.
        await Assert.ThrowsAnyAsync<OperationCanceledException>(() => background.Run(new RefreshPicklistMembersConfig(modelId, pipeline, TimeSpan.FromMilliseconds(50))));
        Assert.Equal(LastRefreshResult.TimedOut, statusStore.LastRefreshResult(modelId, pipelineId));
        // A timed-out refresh writes no picklist.
        Assert.Null(stored);

        slow = false;
        await background.Run(new RefreshPicklistMembersConfig(modelId, pipeline, TimeSpan.FromMinutes(1)));
        Assert.Equal(LastRefreshResult.Successful, statusStore.LastRefreshResult(modelId, pipelineId));
        // The refreshing flag is cleared once the run completes.
        Assert.False(statusStore.IsRefreshing(modelId, pipelineId));
        Assert.Equal(pipelineId.Value, stored.SourcePipelineId);
        Assert.Equal(PicklistKind.Integer, stored.Kind);
        var member = Assert.Single(stored.Members);
        Assert.Equal(("1", "North"), (member.Value, member.Caption));
    }
}
