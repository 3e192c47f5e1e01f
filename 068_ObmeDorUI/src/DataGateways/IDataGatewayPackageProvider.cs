/*
 * Declares two asynchronous, cancellable lookups returning NuGet IPackage values, one for the
 * gateway and one for its installer.
 */
using System.Threading;
using System.Threading.Tasks;
using global::NuGet;

namespace ObmeDor.UI.DataGateways;

public interface IDataGatewayPackageProvider
{
    Task<IPackage> GetLatestCompatibleDataGateway(CancellationToken cancellationToken);

    Task<IPackage> GetLatestCompatibleInstallerPackage(CancellationToken cancellationToken);
}
