/*
 * Decides how a single source table is materialized: skip it, reload it fully, or load only new
 * rows, optionally with delete capture or by partition. ResolveSourceLoadPlan checks for a skip
 * reason first, then for a forced full-load reason, and only then falls into DefaultLoad. There
 * the delete-handling strategy fixes the order in which the incremental-with-deletes, incremental,
 * partitioned and fallback full-load builders are tried. A builder returns null when its settings
 * are missing, so the next one in the ?? chain gets a turn.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Serilog;

namespace ObmeDor.Core.IncrementalLoad;

using DomainModel;
using DomainModel.Pipelines;
using DomainModel.Pipelines.Loaders;
using DomainModel.Processing;
using ObmeDor.Core.Source;
using Warehouse;
/// <summary>
///     Generic implementation of <see cref="ISourceLoadPlanResolver" /> that chooses best load plan for data sources.
/// </summary>
public class SourceLoadPlanResolver : ISourceLoadPlanResolver
{
    /// <summary>
    /// Dependencies are only stored here; every warehouse read and every decision made during
    /// resolution goes through these six collaborators.
    /// </summary>
    public
        SourceLoadPlanResolver(
            IDataSourceSkipReasonProvider dataSourceSkipReasonProvider,
            IFromDataSourceFullLoadReasonProvider fullLoadReasonProvider,
            IStagingTableIncrementalTimestampFetcher stagingTableIncrementalTimestampFetcher,
            ISourceDeletesTimestampProvider sourceDeletesTimestampProvider,
            ISourceLoadRepositoryFactory sourceLoadRepositoryFactory,
            IWarehouseOperationContext warehouseOperationContext
        )
    {
        this.dataSourceSkipReasonProvider = dataSourceSkipReasonProvider;
        this.fullLoadReasonProvider = fullLoadReasonProvider;
        this.stagingTableIncrementalTimestampFetcher = stagingTableIncrementalTimestampFetcher;
        this.sourceDeletesTimestampProvider = sourceDeletesTimestampProvider;
        this.sourceLoadRepositoryFactory = sourceLoadRepositoryFactory;
        this.warehouseOperationContext = warehouseOperationContext;
    }
    public async
        Task<ISourceMaterializationPlan>
        ResolveSourceLoadPlan(
            DerivedSourceLoadSettings loadSettings,
            ISourceTableMaterializationDefinition materializationDefinition,
            IPipeline<IFromDataSourceLoader> pipeline,
            IConfiguredDataSource dataSource,
            ProcessOptions processOptions,
            ILogger logger,
            CancellationToken cancellationToken
        )
    {
        // The executor is taken once and reused, both for the full-load reason check and for the
        // repository built in InnerDefaultLoad.
        var commandExecutor = warehouseOperationContext.CommandExecutor;
        var skipReason =
            await dataSourceSkipReasonProvider
                .DataSourceMaterializationSkippedReason(
                    pipeline,
                    dataSource,
                    logger,
                    cancellationToken
                )
                .ConfigureAwait(false);

        // A skip reason short-circuits everything, so no full-load check or timestamp read happens
        // for a skipped source.
        if (skipReason is not null)
        {
            return new SkipSourceMaterializationPlan(skipReason.Value);
        }

        var fullLoadReason =
            await fullLoadReasonProvider
                .GetFullLoadReason(
                    pipeline,
                    loadSettings,
                    materializationDefinition,
                    processOptions,
                    commandExecutor,
                    cancellationToken
                )
                .ConfigureAwait(false);

        ISourceMaterializationPlan plan;
        // A full-load reason wins over the configured loading strategy, including LoadOnce,
        // because DefaultLoad is never reached on this branch.
        if (fullLoadReason is not null)
        {
            plan = GetFullLoadForReasonSourceLoadPlan(fullLoadReason, loadSettings);
        }
        else
        {
            plan = await DefaultLoad(
                    loadSettings,
                    materializationDefinition,
                    commandExecutor,
                    logger,
                    cancellationToken
                )
                .ConfigureAwait(false);
        }

        return plan;
    }

    async Task<ISourceMaterializationPlan> DefaultLoad(
        DerivedSourceLoadSettings loadSettings,
        ISourceTableMaterializationDefinition materializationDefinition,
        IWarehouseCommandExecutor commandExecutor,
        ILogger logger,
        CancellationToken cancellationToken
    )
    {
        // Under this resolver, a LoadOnce source gets a load plan only through a full-load reason
        // found earlier in ResolveSourceLoadPlan; otherwise it is reported as already
        // materialized.
        if (loadSettings.DataLoadingStrategy == DataLoadingStrategy.LoadOnce)
        {
            return
                new SkipSourceMaterializationPlan(
                    DataSourceMigrationSkipReason.AlreadyMaterialized
                );
        }

        var plan =
            await
                InnerDefaultLoad(
                    loadSettings,
                    materializationDefinition,
                    commandExecutor,
                    logger,
                    cancellationToken
                )
                .ConfigureAwait(false);
        return plan;
    }
    async Task<ISourceLoadPlan> InnerDefaultLoad(
        DerivedSourceLoadSettings loadSettings,
        ISourceTableMaterializationDefinition materializationDefinition,
        IWarehouseCommandExecutor commandExecutor,
        ILogger logger,
        CancellationToken cancellationToken
    )
    {
        // The repository is created whatever the strategy is, although only the delete-capturing
        // builder uses it.
        var sourceLoadRepository = sourceLoadRepositoryFactory.CreateRepository(commandExecutor);

        ISourceLoadPlan plan;
        switch (loadSettings.DeleteHandlingStrategy)
        {
            // Tries incremental, then partitioned, then the fallback full load. A missing stored
            // timestamp makes GetIncrementalLoadPlan return a full-load plan rather than null, so
            // the later options are reached only when no incremental settings exist.
            case DeleteHandlingStrategy.IgnoreDeletes:
                plan =
                    GetIncrementalLoadPlan(loadSettings, materializationDefinition, cancellationToken)
                    ?? GetPartitionSourceLoadPlan(loadSettings)
                    ?? GetFallbackFullLoadSourceLoadPlan();
                break;

            // Delete capture is tried first. If the source cannot capture deletes, or no deletes
            // timestamp is found, that builder returns null and plain incremental is tried next.
            // When incremental settings exist but no timestamp is recorded, the first builder
            // already returns a full load and the chain stops there.
            case DeleteHandlingStrategy.PreferDeletes:
                plan = await GetIncrementalWithDeletesSourceLoadPlan(
                            loadSettings,
                            materializationDefinition,
                            sourceLoadRepository,
                            logger,
                            cancellationToken
                           )
                       .ConfigureAwait(false)
                   ?? GetIncrementalLoadPlan(loadSettings,
                            materializationDefinition,
                            cancellationToken
                           )
                   ?? GetPartitionSourceLoadPlan(loadSettings)
                   ?? GetFallbackFullLoadSourceLoadPlan();
                break;

            // Unlike PreferDeletes, this chain never uses plain incremental. When delete capture
            // is unavailable, the plan drops to partitioned or to the fallback full load.
            case DeleteHandlingStrategy.EnforceDeletes:
                plan = await GetIncrementalWithDeletesSourceLoadPlan(
                           loadSettings,
                           materializationDefinition,
                           sourceLoadRepository,
                           logger,
                           cancellationToken
                       )
                       .ConfigureAwait(false)
                   ?? GetPartitionSourceLoadPlan(loadSettings)
                   ?? GetFallbackFullLoadSourceLoadPlan();
                break;

            default:
                throw new ArgumentOutOfRangeException(nameof(DeleteHandlingStrategy));
        }

        return plan;
    }

    async Task<ISourceLoadPlan> GetIncrementalWithDeletesSourceLoadPlan(
        DerivedSourceLoadSettings loadSettings,
        ISourceTableMaterializationDefinition materializationDefinition,
        ISourceLoadRepository sourceLoadRepository,
        ILogger logger,
        CancellationToken cancellationToken
    )
    {
        // This keeps its default value unless the deletes provider is asked. It is read below only
        // when that provider returned a non-null value.
        WarehouseTimeStamp deletesTrackingTimestamp = default;

        var timestampSettings = loadSettings.IncrementalLoadSettings;
        if (timestampSettings is null)
        {
            return null;
        }

        var incrementalTimestamp = GetLatestTimestampFromTable(
            materializationDefinition,
            timestampSettings,
            cancellationToken
        );

        // With no high-water mark in the staging table there is nothing to load incrementally
        // from. A full load, partitioned if configured, is returned instead of null, and that also
        // ends the caller's ?? chain.
        if (incrementalTimestamp is null)
        {
            return GetFullLoadForReasonSourceLoadPlan(
                new FullLoadReason(FullLoadReasonCode.NoTimestampsRecorded),
                loadSettings
            );
        }

        // The capability check comes after the timestamp read, so a source with no recorded
        // timestamp gets a full load whether or not it can capture deletes.
        var canSourceDeletesBeCaptured = await materializationDefinition.CanCaptureSourceDeletes(
                                                 cancellationToken
                                             )
                                             .ConfigureAwait(false);

        if (canSourceDeletesBeCaptured)
        {
            deletesTrackingTimestamp = await
                                           sourceDeletesTimestampProvider
                                               .GetTimestamp(
                                                   materializationDefinition,
                                                   incrementalTimestamp,
                                                   sourceLoadRepository,
                                                   logger,
                                                   cancellationToken
                                               )
                                               .ConfigureAwait(false);

            // Capability alone is not enough: a null deletes timestamp turns the result into null,
            // so the caller falls through to its next option.
            canSourceDeletesBeCaptured = deletesTrackingTimestamp is not null;
        }

        // The null-forgiving operator is backed by the check above, because this branch is taken
        // only after deletesTrackingTimestamp was given a non-null value.
        return canSourceDeletesBeCaptured
                   ? new IncrementalWithDeletesSourceLoadPlan(
                       incrementalTimestamp,
                       deletesTrackingTimestamp!,
                       timestampSettings,
                       loadSettings.ActiveRange
                   )
                   : null;
    }

    /// <summary>
    /// Handles timestamps the same way as the deletes variant, but without delete capture. For
    /// example, settings present and a stored max timestamp T give IncrementalSourceLoadPlan(T,
    /// settings, ActiveRange). Absent settings give null, and settings with no timestamp give a
    /// full load.
    /// </summary>
    ISourceLoadPlan GetIncrementalLoadPlan(
        DerivedSourceLoadSettings loadSettings,
        ISourceTableMaterializationDefinition materializationDefinition,
        CancellationToken cancellationToken
    )
    {
        var timestampSettings = loadSettings.IncrementalLoadSettings;
        if (timestampSettings is null)
        {
            return null;
        }

        var incrementalTimestamp = GetLatestTimestampFromTable(
            materializationDefinition,
            timestampSettings,
            cancellationToken
        );

        if (incrementalTimestamp is null)
        {
            return GetFullLoadForReasonSourceLoadPlan(
                new FullLoadReason(FullLoadReasonCode.NoTimestampsRecorded),
                loadSettings
            );
        }

        var plan = new IncrementalSourceLoadPlan(
            incrementalTimestamp,
            timestampSettings,
            loadSettings.ActiveRange
        );
        return plan;
    }

    /// <summary>
    /// Returns null when no partition settings are configured, which lets the chain reach the
    /// fallback full load.
    /// </summary>
    static ISourceLoadPlan GetPartitionSourceLoadPlan(DerivedSourceLoadSettings loadSettings)
    {
        var partitionLoadSettings = loadSettings.PartitionLoadSettings;

        if (partitionLoadSettings is null)
        {
            return null;
        }

        return new PartitionedSourceLoadPlan(partitionLoadSettings);
    }

    /// <summary>
    /// Keeps the given reason but splits the reload by partition when partition settings exist.
    /// This applies to full loads coming from ResolveSourceLoadPlan and to those caused by a
    /// missing timestamp.
    /// </summary>
    static ISourceLoadPlan GetFullLoadForReasonSourceLoadPlan(IFullLoadReason fullLoadReason, DerivedSourceLoadSettings loadSettings)
    {
        var partitionConfiguration = loadSettings.PartitionLoadSettings;

        if (partitionConfiguration is null)
        {
            return new FullLoadSourceLoadPlan(fullLoadReason);
        }

        return new FullLoadWithPartitionSourceLoadPlan(fullLoadReason, partitionConfiguration);
    }

    /// <summary>
    /// This is the last step of every chain and never returns null, so InnerDefaultLoad always
    /// yields a plan. Partition settings are always null when it is reached, because
    /// GetPartitionSourceLoadPlan runs first in each chain.
    /// </summary>
    static ISourceLoadPlan GetFallbackFullLoadSourceLoadPlan()
    {
        return
            new FullLoadSourceLoadPlan(
                new FullLoadReason(FullLoadReasonCode.AutoNotConfiguredToAvoidFullLoad)
            );
    }

    /// <summary>
    ///     This should read the data from the warehouse to
    ///     get the max timestamp that was loaded when using an incremental timestamp based column.
    /// </summary>
    /// <param name="incrementalSettings">Describes how it the incremental column is used.</param>
    /// <param name="cancellationToken">Used to cancel the processing.</param>
    IncrementalTimestamp GetLatestTimestampFromTable(
        ISourceTableMaterializationDefinition materializationDefinition,
        IncrementalLoadTimestampColumnSettings incrementalSettings,
        CancellationToken cancellationToken
    )
    {
        // A thin pass-through to the fetcher with the arguments reordered; both incremental
        // builders read the stored high-water mark through here.
        return
            stagingTableIncrementalTimestampFetcher.GetLatestTimestampFromTable(incrementalSettings, materializationDefinition, cancellationToken);
    }

    ObmeDor.Core.DomainModel.Pipelines.Loaders.IDataSourceSkipReasonProvider dataSourceSkipReasonProvider;
    ObmeDor.Core.DomainModel.Pipelines.Loaders.IFromDataSourceFullLoadReasonProvider fullLoadReasonProvider;
    ObmeDor.Core.DomainModel.Pipelines.Loaders.IStagingTableIncrementalTimestampFetcher stagingTableIncrementalTimestampFetcher;
    ObmeDor.Core.DomainModel.Pipelines.Loaders.ISourceDeletesTimestampProvider sourceDeletesTimestampProvider;
    ObmeDor.Core.IncrementalLoad.ISourceLoadRepositoryFactory sourceLoadRepositoryFactory;
    ObmeDor.Core.DomainModel.IWarehouseOperationContext warehouseOperationContext;
}
