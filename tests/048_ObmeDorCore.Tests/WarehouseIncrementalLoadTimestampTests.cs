/*
 * Resolves the incremental-load timestamp updater factory and the clearer from ModellerContainer,
 * and checks what each writes to a Moq timestamp repository for the Sales reporting table. The
 * updater test reuses one repository for two pipelines. So the Never check on ClearTimestamp must
 * come before the second pipeline is updated. The clearer test gives each case a fresh repository
 * through a local function that fixes the stored setting-summary status and returns the repository
 * for verification.
 */
using System;
using System.Threading;
using Moq;
using NodaTime;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SummaryModel;
using Xunit;

namespace ObmeDor.Core.Tests;

public class WarehouseIncrementalLoadTimestampTests
{
    private static readonly ITableId Sales = new ForReportingTableId("Sales");

    // The finalizer's updater: a track-changes pipeline (no static full load reason) records the run's timestamp;
    // a default-mode pipeline without keys (a full load every run) has its stored timestamp cleared.
    [Fact]
    public void The_updater_for_the_pipelines_load_kind_records_or_clears_the_timestamp()
    {
        var factory = ModellerContainer.Builder().Build().Resolve<IWarehouseIncrementalLoadTimestampRepositoryUpdaterFactory>();
        var schema = new WarehouseTableSchema(Array.Empty<WarehouseTableColumn>());
        var timestamp = new WarehouseTimeStamp(Instant.FromUtc(2026, 12, 15, 12, 0));
        var repository = new Mock<IWarehouseIncrementalLoadTimestampRepository>();

        // Only the materialization mode is set up; the pipeline's other properties keep Moq's
        // default values.
        factory.CreateIncrementalLoadTimestampRepositoryUpdater(Mock.Of<IPipeline>(p => p.MaterializationMode == PipelineMaterializationMode.TrackChanges), schema)
               .UpdateRepository(Sales, repository.Object, null, IncrementalLoadTimestampType.AddAndUpdate, timestamp);
        repository.Verify(r => r.SetTimestamp(Sales, IncrementalLoadTimestampType.AddAndUpdate, It.Is<WarehouseTimestampEntry>(e => e.TimestampValue == timestamp)));
        // This is checked before the second update because that update, on the same repository, is
        // expected to clear.
        repository.Verify(r => r.ClearTimestamp(It.IsAny<ITableId>()), Times.Never);

        // Here the keys are an empty array, and the materialization mode keeps Moq's default
        // value.
        factory.CreateIncrementalLoadTimestampRepositoryUpdater(Mock.Of<IPipeline>(p => p.Keys == Array.Empty<ColumnId>()), schema)
               .UpdateRepository(Sales, repository.Object, null, IncrementalLoadTimestampType.AddAndUpdate, timestamp);
        repository.Verify(r => r.ClearTimestamp(Sales));
    }

    // The clearer invalidates, with its reason, for a full-load run or stale pipeline settings, and leaves a current timestamp.
    [Fact]
    public void The_clearer_invalidates_the_timestamp_for_a_full_load_or_stale_settings()
    {
        var clearer = ModellerContainer.Builder().Build().Resolve<IWarehouseIncrementalLoadTimestampClearer>();

        // The stored status is returned for any summary, so only the load type and that status
        // decide each case.
        Mock<IWarehouseIncrementalLoadTimestampRepository> Clear(ProcessIncrementalLoadType type, SummaryStatus stored)
        {
            var repository = new Mock<IWarehouseIncrementalLoadTimestampRepository>();
            repository.Setup(r => r.GetPipelineSettingSummaryStatus(Sales, It.IsAny<PipelineSettingSummary>(), It.IsAny<CancellationToken>())).Returns(stored);
            clearer.ClearTimestampToForceFullLoadIfRequired(Mock.Of<IPipeline>(), Sales, type, null, Mock.Of<IWarehouseCommandExecutor>(), repository.Object, CancellationToken.None);
            return repository;
        }

        // An incremental run with current settings invalidates nothing.
        Clear(ProcessIncrementalLoadType.AddAndUpdate, SummaryStatus.SummaryIsCurrent)
            .Verify(r => r.InvalidateTimestamp(It.IsAny<ITableId>(), It.IsAny<IFullLoadReason>()), Times.Never);
        // A full-load run invalidates even when the settings are current, giving the reason
        // IncrementalDisabledThisRun.
        Clear(ProcessIncrementalLoadType.FullLoad, SummaryStatus.SummaryIsCurrent)
            .Verify(r => r.InvalidateTimestamp(Sales, It.Is<IFullLoadReason>(f => f.ReasonCode == FullLoadReasonCode.IncrementalDisabledThisRun)));
        // An add-only incremental run still invalidates when the stored summary is stale, giving
        // the reason WarehouseHashIsStale.
        Clear(ProcessIncrementalLoadType.AddOnly, SummaryStatus.SummaryIsStale)
            .Verify(r => r.InvalidateTimestamp(Sales, It.Is<IFullLoadReason>(f => f.ReasonCode == FullLoadReasonCode.WarehouseHashIsStale)));
    }
}
