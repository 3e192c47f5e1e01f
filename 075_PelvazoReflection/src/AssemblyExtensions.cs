using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Pelvazo.Reflection
{
    public static class AssemblyExtensions
    {
        private const string SourceCodeLocationReaderTypeName = "Pelvazo.SourceCodeLocationReader";

        /// <summary>
        /// The source file on disk that an embedded resource was built from, or null. The assembly
        /// must hold a copy of Pelvazo.SourceCodeLocationReader, which reports its own source
        /// directory (only when debug symbols are there); the resource name is then followed
        /// folder by folder from that directory or one of its parents. Folder names with
        /// characters that resource names change cannot be followed.
        /// </summary>
        public static string? GetEmbeddedResourceSourceFileName(this Assembly assembly, string resourceName)
        {
            var readerType = assembly.GetType(SourceCodeLocationReaderTypeName, false);
            var location = readerType?.GetMethod("SourceCodeLocation", BindingFlags.Public | BindingFlags.Static)?.Invoke(null, null) as string;
            if (string.IsNullOrEmpty(location))
                return null;

            var rootNamespace = assembly.GetName().Name + ".";
            if (!resourceName.StartsWith(rootNamespace, StringComparison.Ordinal))
                return null;

            var nameParts = resourceName.Substring(rootNamespace.Length).Split('.');
            for (var directory = new DirectoryInfo(location!.TrimEnd('\\', '/')); directory != null; directory = directory.Parent)
            {
                var file = FindFile(directory.FullName, nameParts);
                if (file != null)
                    return file;
            }

            return null;
        }

        // Leading name parts that are existing folders are taken as folders; the rest is the file name.
        private static string? FindFile(string directory, string[] nameParts)
        {
            var used = 0;
            while (used < nameParts.Length - 1 && Directory.Exists(Path.Combine(directory, nameParts[used])))
            {
                directory = Path.Combine(directory, nameParts[used]);
                used++;
            }

            var file = Path.Combine(directory, string.Join(".", nameParts.Skip(used)));
            return File.Exists(file) ? file : null;
        }
    }
}
