/*
 * Decides whether the warehouse structure must be published again. An explicit publish option
 * settles it outright. Otherwise the warehouse is asked whether a structure update is being
 * forced. Failing that, the model timestamp recorded with its last structure update is compared
 * with the currently published model version.
 */
using System.Threading;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Processing;

[InstancePerDependency]
internal class WarehouseNeedsRepublishingJudge : IWarehouseNeedsRepublishingJudge
{
    private readonly IWarehouseConnectionProvider _connectionProvider;
    private readonly IPublishedModelVersionProvider _publishedModelVersionProvider;


    public WarehouseNeedsRepublishingJudge(IWarehouseConnectionProvider connectionProvider, IPublishedModelVersionProvider publishedModelVersionProvider)
    {
        _connectionProvider = connectionProvider;
        _publishedModelVersionProvider = publishedModelVersionProvider;
    }

    public bool NeedsRepublishing(ProcessOptions processOptions, CancellationToken cancellationToken)
    {
        // The executor is created before the option check and is disposed on every return path.
        using var commandExecutor = _connectionProvider.CreateCommandExecutor();

        if (processOptions.PublishWarehouse)
        {
            return true;
        }

        // The forced-update check runs first; the timestamp query runs only when no update is
        // forced.
        return ShouldForceStructureUpdate(commandExecutor, cancellationToken) || WarehouseStructureIsNewerThanModel(commandExecutor, cancellationToken);
    }

    private static bool ShouldForceStructureUpdate(IWarehouseCommandExecutor commandExecutor, CancellationToken cancellationToken)
    {
        return commandExecutor.ShouldForceStructureUpdate(cancellationToken);
    }

    private bool WarehouseStructureIsNewerThanModel(IWarehouseCommandExecutor commandExecutor, CancellationToken cancellationToken)
    {
        var modelVersion = commandExecutor.GetStructureUpdateModelTimestamp(cancellationToken);
        // A missing recorded timestamp counts as needing republishing.
        if (!modelVersion.HasValue)
        {
            return true;
        }

        // Any difference counts, whether the recorded timestamp is older or newer than the
        // published version.
        return _publishedModelVersionProvider.PublishedModelVersion != modelVersion;
    }
}
