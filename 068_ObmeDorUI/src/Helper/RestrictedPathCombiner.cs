/*
 * Resolves path parts against a fixed absolute base directory and throws InvalidPathException for
 * any result outside it.
 */
using System.IO;

namespace ObmeDor.UI.Helper
{
    public class RestrictedPathCombiner
    {
        public RestrictedPathCombiner(string basePath)
        {
            BasePath = Path.GetFullPath(basePath);
        }

        public string BasePath { get; }

        public string Combine(params string[] paths)
        {
            var combinedPath = Path.GetFullPath(Path.Combine(BasePath, Path.Combine(paths)));
            var baseWithSeparator = BasePath.EndsWith(Path.DirectorySeparatorChar.ToString())
                ? BasePath
                : BasePath + Path.DirectorySeparatorChar;
            // The base plus separator stops a sibling such as /data2 passing for base /data, while
            // the base itself is allowed. Example: base /data with ../etc resolves to /etc and
            // throws.
            if (combinedPath != BasePath && !combinedPath.StartsWith(baseWithSeparator)) throw new InvalidPathException();
            return combinedPath;
        }
    }
}
