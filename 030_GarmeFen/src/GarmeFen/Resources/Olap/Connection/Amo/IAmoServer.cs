/*
 * A disposable server handle that reports whether it is connected.
 */
using System;

namespace GarmeFen.Resources.Olap.Connection.Amo
{
    public interface IAmoServer : IDisposable
    {
        bool Connected { get; }
    }
}
