/*
 * A cube server ready for use. It supplies a model name checker factory, an identifier sanitizer,
 * a MaxParallel limit, connection testing and status refresh. It also creates a cube command
 * executor for a given database owner.
 */
using ObmeDor.Core.Actions;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.DomainModel.Validation.Model;

namespace ObmeDor.UI.ModelServers
{
    public interface IConfiguredCubeServer : ICubeServer
    {
        IModelNameCheckerFactory NameCheckerFactory { get; }

        ICubeIdentifiersGenerator CubeIdentifiersSanitizer { get; }

        int MaxParallel { get; }

        ActionResult TestCubeConnection();

        void RefreshConnectionStatus();

        CubeClient.ICubeCommandExecutor CreateCubeCommandExecutor(IReadOnlyDatabaseOwner databaseOwner);
    }
}
