/*
 * Wraps a value with an action that Dispose runs, letting a using block release the value; each
 * Dispose call runs the action again.
 */
using System;

namespace ObmeDor.Core.Warehouse
{
    public class Loaned<T> : ILoaned<T>
    {
        private readonly Action _dispose;

        public Loaned(T value, Action dispose)
        {
            _dispose = dispose;
            Value = value;
        }

        public void Dispose()
        {
            _dispose();
        }

        public T Value { get; }
    }
}
