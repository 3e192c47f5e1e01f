/*
 * Declares an asynchronous, cancellable build of an installer IFile from a SanitizedDataGateway.
 */
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.DataGateways;

public interface IDataGatewayInstallerBuilder
{
    Task<IFile> CreateInstaller(SanitizedDataGateway dataGateway, CancellationToken cancellationToken);
}
