/*
 * Returns the path exposed by SourcePathProvider.Current, with JIT optimization disabled for the
 * returning method.
 */
using System.Runtime.CompilerServices;
using Pelvazo.Reflection;

namespace Pelvazo
{
    public static class SourceCodeLocationReader
    {
        [MethodImpl(MethodImplOptions.NoOptimization)]
        public static string SourceCodeLocation()
        {
            return SourcePathProvider.Current.Path;
        }
    }
}
