/*
 * Groups several IDisposable objects so one Dispose call releases them in the order they were
 * added. Implementing IEnumerable together with Add lets instances be filled with
 * collection-initializer syntax.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Pelvazo.Utilities
{
    public class CompositeDisposable :
        IDisposable,
        IEnumerable
    {
        readonly List<IDisposable> _disposables;

        public CompositeDisposable()
        {
            _disposables = new List<IDisposable>();
        }

        public CompositeDisposable(IEnumerable<IDisposable> disposables)
        {
            // Copies the given sequence into a new list, so later Add calls never touch the
            // caller's collection.
            _disposables = new List<IDisposable>(disposables);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _disposables.GetEnumerator();
        }

        public void Add(IDisposable disposable)
        {
            _disposables.Add(disposable);
        }

        public void Dispose()
        {
            foreach (var disposable in _disposables)
                disposable.Dispose();
        }
    }
}
