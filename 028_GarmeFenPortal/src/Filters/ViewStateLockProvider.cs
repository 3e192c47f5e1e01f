using System;
using System.Collections.Generic;
using System.Threading;
using Autofac.AttributeExtensions;

namespace GarmeFen.Portal.Filters
{
    /// <summary>
    /// One reader/writer lock per view state key, shared by the whole application: read locks on a key are held side
    /// by side, a write lock alone. The handles carry no thread affinity (an action may end on another thread).
    /// Remove drops the key's lock once nobody holds it.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IViewStateLockProvider) })]
    public class ViewStateLockProvider : IViewStateLockProvider
    {
        private readonly Dictionary<string, Gate> _gates = new Dictionary<string, Gate>();

        public IDisposable GetReadLock(string key) => Enter(key, false);

        public IDisposable GetWriteLock(string key) => Enter(key, true);

        public void Remove(string key)
        {
            lock (_gates)
            {
                if (_gates.TryGetValue(key, out var gate) && gate.Users == 0)
                    _gates.Remove(key);
            }
        }

        public void Dispose()
        {
            lock (_gates)
                _gates.Clear();
        }

        private IDisposable Enter(string key, bool write)
        {
            Gate gate;
            lock (_gates)
            {
                if (!_gates.TryGetValue(key, out gate))
                    _gates[key] = gate = new Gate();
                gate.Users++;
            }
            gate.Enter(write);
            return new Held(this, gate, write);
        }

        private void Exit(Gate gate, bool write)
        {
            gate.Exit(write);
            lock (_gates)
                gate.Users--;
        }

        private sealed class Gate : Pelvazo.Web.Core.ReaderWriterGate
        {
            public int Users;
        }

        private sealed class Held : IDisposable
        {
            private readonly ViewStateLockProvider _owner;
            private readonly Gate _gate;
            private readonly bool _write;
            private int _disposed;

            public Held(ViewStateLockProvider owner, Gate gate, bool write)
            {
                _owner = owner;
                _gate = gate;
                _write = write;
            }

            public void Dispose()
            {
                if (Interlocked.Exchange(ref _disposed, 1) == 0)
                    _owner.Exit(_gate, _write);
            }
        }
    }
}
