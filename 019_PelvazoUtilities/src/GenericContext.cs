/*
 * Run a dispose action at most once per instance, and the generic variant also carries a value for
 * the using block to read. A null action is accepted and skipped. The flag makes repeated Dispose
 * calls return without running the action again.
 */
using System;

namespace Pelvazo.Utilities
{
    [Obsolete("Use Disposable.Create instead")]
    public sealed class GenericContext : IDisposable
    {
        private bool _alreadyDisposed;
        private readonly Action _disposeAction;

        public GenericContext(Action disposeAction)
        {
            _disposeAction = disposeAction;
        }

        public void Dispose()
        {
            if (_alreadyDisposed)
            {
                return;
            }

            if (_disposeAction != null)
            {
                _disposeAction();
            }

            _alreadyDisposed = true;
        }
    }

    [Obsolete("Create a new class instead")]
    public sealed class GenericContext<T> : IDisposable
    {
        /// <summary>
        /// Only the constructor sets Value, and it stays readable after disposal.
        /// </summary>
        public T Value { get; private set; }

        private bool _alreadyDisposed;
        private readonly Action _disposeAction;

        public GenericContext(T value, Action disposeAction)
        {
            Value = value;
            _disposeAction = disposeAction;
        }

        public void Dispose()
        {
            if (_alreadyDisposed)
            {
                return;
            }

            if (_disposeAction != null)
            {
                _disposeAction();
            }

            _alreadyDisposed = true;
        }
    }
}
