using System.Runtime.CompilerServices;
using Pelvazo.Reflection;

namespace Pelvazo;

public static class SourceCodeLocationReader
{
    /// <summary>
    /// Returns the compile time location of the calling source file.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoOptimization)]
    public static string SourceCodeLocation()
    {
        return SourcePathProvider.Current.Path;
    }
}
