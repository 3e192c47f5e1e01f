/*
 * Exposes request headers by name through a getter delegate, which is called afresh on every
 * indexer lookup with nothing cached.
 */
using System;

namespace GarmeFen.Portal.Helpers
{
    public sealed class HeaderAccessor : IHeaderAccessor
    {
        private readonly Func<string, string> _getter;

        public HeaderAccessor(Func<string, string> getter)
        {
            _getter = getter;
        }

        public string this[string name] => _getter.Invoke(name);
    }
}
