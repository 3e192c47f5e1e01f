/*
 * Decides whether a staging table must be fully reloaded, and returns the reason, by checking
 * three sources in a fixed order and stopping at the first that supplies one. The run's process
 * options come first, then a reason stored in the repository for the staging table, then whether
 * the table's materialized range shows it was only partly materialized. When none supplies a
 * reason the result is null.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

using System;
using System.Threading;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Warehouse;

public class FromDataEntryFullLoadReasonProvider : IFromDataEntryFullLoadReasonProvider
{
    private ISourceLoadRepositoryFactory sourceLoadRepositoryFactory;
    private ProcessOptions processOptions;

    public FromDataEntryFullLoadReasonProvider(ISourceLoadRepositoryFactory sourceLoadRepositoryFactory,
        ProcessOptions processOptions)
    {
        this.sourceLoadRepositoryFactory = sourceLoadRepositoryFactory;
        this.processOptions = processOptions;
    }

    public IFullLoadReason GetFullLoadReason(IStagingTableMaterializationDefinition materializationDefinition,
        IWarehouseCommandExecutor commandExecutor, CancellationToken cancellationToken)
    {
        // The repository is created before the process options are checked, so it is built even
        // when the options alone decide the answer.
        var sourceLoadRepository = this.sourceLoadRepositoryFactory.CreateRepository(commandExecutor);

        var fullLoadReasonFromProcessOptions = this.FullLoadReasonFromProcessOptions();
        // The ?? chain short-circuits, so the two repository queries run only if every earlier
        // source returned null. For example, with ProcessDataLoadType set to FullRefresh, neither
        // database lookup runs.
        return fullLoadReasonFromProcessOptions
               ?? FullLoadReasonFromDatabase(materializationDefinition, sourceLoadRepository, cancellationToken)
               ?? FullLoadReasonFromPartialMaterialization(materializationDefinition, sourceLoadRepository, cancellationToken);
    }

    private FullLoadReason? FullLoadReasonFromProcessOptions()
    {
        // Any load type other than FullRefresh gives no reason here and passes the decision on to
        // the repository checks.
        if (this.processOptions.ProcessDataLoadType != ProcessDataLoadType.FullRefresh)
        {
            return null;
        }

        return new FullLoadReason(FullLoadReasonCode.IncrementalDisabledThisRun, Array.Empty<string>());
    }

    private static IFullLoadReason? FullLoadReasonFromDatabase(IStagingTableMaterializationDefinition materializationDefinition,
        ISourceLoadRepository sourceLoadRepository, CancellationToken cancellationToken)
    {
        return sourceLoadRepository.GetFullLoadReason(materializationDefinition.StagingTableId, cancellationToken);
    }

    private static IFullLoadReason? FullLoadReasonFromPartialMaterialization(
        IStagingTableMaterializationDefinition materializationDefinition, ISourceLoadRepository sourceLoadRepository,
        CancellationToken cancellationToken)
    {
        var materializedRange = sourceLoadRepository.GetMaterializedRange(materializationDefinition.StagingTableId, cancellationToken);

        // The first case of the range result yields no reason; the second yields
        // PartiallyMaterialized with no extra arguments.
        return materializedRange.Match<IFullLoadReason?>(_ => null, notMaterialized => new FullLoadReason(FullLoadReasonCode.PartiallyMaterialized, Array.Empty<string>()));
    }
}
