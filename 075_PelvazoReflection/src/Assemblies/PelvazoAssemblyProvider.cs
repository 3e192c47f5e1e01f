/*
 * Holds one process-wide, settable IPelvazoAssemblyProvider. When nothing has been set, or null
 * was assigned, readers get a shared provider whose assembly list is empty.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Pelvazo.Reflection.Assemblies
{
    public static class PelvazoAssemblyProvider
    {
        private static IPelvazoAssemblyProvider _current;

        // To provide unit tests / application a mechanism to override the constructed asm provider
        public static IPelvazoAssemblyProvider Current
        {
            // Current never returns null. Assigning null restores the empty fallback.
            get => _current ?? EmptyPelvazoAssemblyProvider.Instance;
            set => _current = value;
        }

        private class EmptyPelvazoAssemblyProvider : IPelvazoAssemblyProvider
        {
            public static readonly EmptyPelvazoAssemblyProvider Instance = new EmptyPelvazoAssemblyProvider();

            /// <summary>
            /// Returns the same shared empty array on every call, so enumerating it allocates
            /// nothing.
            /// </summary>
            public IEnumerable<Assembly> Assemblies => System.Array.Empty<System.Reflection.Assembly>();
        }
    }
}
