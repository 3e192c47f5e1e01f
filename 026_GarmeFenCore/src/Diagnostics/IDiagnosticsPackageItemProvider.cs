/*
 * Asynchronously produces one typed diagnostics package item and accepts a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace GarmeFen.Core.Diagnostics;

public interface IDiagnosticsPackageItemProvider<T>
{
    Task<IDiagnosticsPackageItem<T>> Get(CancellationToken cancellationToken);
}
