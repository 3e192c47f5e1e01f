/*
 * Disposable app handle that reports whether it is valid.
 */
using System;

namespace GarmeFen.Portal.Printing.Phantom
{
    public interface IPhantomApp : IDisposable
    {
        bool IsValid { get; }
    }
}
