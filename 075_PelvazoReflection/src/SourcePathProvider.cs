/*
 * Finds the directory of the source file that called Path by walking a stack trace that includes
 * file information. The path is available only where debug symbols provide file names. Otherwise
 * Path returns null. Each of the three methods on the call chain is marked NoInlining, so the
 * number of frames to skip stays fixed.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Pelvazo.Text;

namespace Pelvazo.Reflection
{
    public class SourcePathProvider : IBinPathProvider
    {
        public static readonly SourcePathProvider Current = new SourcePathProvider();

        public string Path
        {
            [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
            get
            {
                // necessary to prevent optimisation inside a chain of calls
                return GetSourceDirectoryFromStack();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetSourceDirectoryFromStack()
        {
            var path = GetSourcePathFromStack();
            // For a caller in C:\src\App\Foo.cs this returns "C:\src\App\", with the trailing
            // backslash always added.
            return path.IsNullOrEmpty() ? null : System.IO.Path.GetDirectoryName(path) + @"\";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetSourcePathFromStack()
        {
            var frames = new StackTrace(true).GetFrames();
            if (frames == null) return null;

            // The first three frames are this method, GetSourceDirectoryFromStack and the Path
            // getter, so the first frame left is Path's caller. Frames without file names are
            // passed over.
            return frames.Skip(3)
                .Select(f => f.GetFileName())
                .Distinct()
                .FirstOrDefault(n => n.IsNotEmpty());
        }
    }
}
