using System.IO;
using System.Runtime.CompilerServices;

namespace Pelvazo
{
    /// <summary>
    /// Please note: This class needs to be referenced in another project and specifically not only in a test project. Otherwise it would not be compiled as a separate library (see https://stackoverflow.com/a/44353004) and the sourcepath provider returns the path of the Pelvazo.Reflection assembly instead of the calling project
    /// </summary>
    public static class SourceCodeLocationReader
    {
        /// <summary>
        /// Using directory NoInlining to avoid getting a wrong directory due to inlining
        /// </summary>
        [MethodImpl(MethodImplOptions.NoOptimization)]
        public static string SourceCodeLocation()
        {
            // The path is whatever the provider currently reports at the moment of the call.
            // Nothing is cached here, so every call reads it again.
            return Reflection.SourcePathProvider.Current.Path;
        }
    }
}
