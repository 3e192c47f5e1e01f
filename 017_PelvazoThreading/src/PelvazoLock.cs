/*
 * Static entry point for locking an object and getting back an ILock. The static constructor binds
 * both overloads once to TimedLock.Lock. Each call then goes through those stored delegates after
 * a null check.
 */
using System;
using System.Reactive.Disposables;
using System.Runtime.CompilerServices;

namespace Pelvazo.Threading;

using LockDelegate = Func<object, ILock>;
using LockDelegateWithTimeout = Func<object, TimeSpan, ILock>;

public static class PelvazoLock
{
    private static LockDelegate _lockDelegate;
    private static LockDelegateWithTimeout _lockDelegateWithTimeout;

    static PelvazoLock()
    {
        ConfigureLockDelegate();

        if( _lockDelegate == null )
        {
            // An exception here fails type initialization, so any later use of PelvazoLock throws
            // TypeInitializationException.
            throw new InvalidOperationException("Failed to set lock delegate!");
        }
    }

    private static void ConfigureLockDelegate()
    {
        _lockDelegate = TimedLock.Lock;
        _lockDelegateWithTimeout = TimedLock.Lock;
    }

    public static ILock Lock(object lockObject)
    {
        // A null lock object is rejected here, before the delegate is reached.
        if (lockObject == null) throw new ArgumentNullException("lockObject");
        return _lockDelegate(lockObject);
    }

    public static ILock Lock(object lockObject, TimeSpan timeout)
    {
        if (lockObject == null) throw new ArgumentNullException("lockObject");
        return _lockDelegateWithTimeout(lockObject, timeout);
    }
}
