/*
 * Holds a WampSharp channel tied to one data source process id, with an async EnsureValid check,
 * an Invalidate call that takes a reason, and async disposal.
 */
using System.Diagnostics.CodeAnalysis;
using WampSharp.V2;

namespace ObmeDor.UI.DataSource;

[SuppressMessage("ReSharper", "InvertIf")]
public interface IWampConnection : IAsyncDisposable
{
    IWampChannel Channel { get; }
    Guid DataSourceProcessId { get; }
    ValueTask EnsureValid(CancellationToken cancellationToken);
    void Invalidate(string reason);
}
