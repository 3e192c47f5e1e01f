/*
 * Wraps a value of type T in a disposable holder that callers dispose when done.
 */
using System;

namespace ObmeDor.Core.Warehouse;

public interface ILoaned<out T> : IDisposable
{
    T Value { get; }
}
