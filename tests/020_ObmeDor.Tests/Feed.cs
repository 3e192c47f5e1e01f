/*
 * Provides a temporary folder feed for package tests. Add builds a small package with NuGet's
 * PackageBuilder, writes it as Id.Version.nupkg and returns its path. Dispose deletes the folder.
 * Content supplies the package's single in-memory file.
 */
using System;
using System.IO;
using System.Linq;
using NuGet;

namespace ObmeDor.NuGet.Tests
{
    /// <summary>A folder of .nupkg files built for a test, deleted with it.</summary>
    internal sealed class Feed : IDisposable
    {
        public Feed()
        {
            // The GUID in "N" form makes each folder name unique, so tests never share a feed.
            Folder = Path.Combine(Path.GetTempPath(), "w4feed-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
        }

        public string Folder { get; }

        /// <summary>
        /// Tags are space-separated. Each dependency range goes through ParseVersionSpec, so
        /// "[2.1.0]" means exactly that version, while a bare "2.3.5" means that version or later.
        /// </summary>
        public string Add(string id, string version, string tags = null, params (string Id, string Range)[] dependencies)
        {
            var builder = new PackageBuilder { Id = id, Version = new SemanticVersion(version), Description = id, Tags = { } };
            builder.Authors.Add("tests");
            if (tags != null)
                foreach (var tag in tags.Split(' '))
                    builder.Tags.Add(tag);
            // One dependency set with a null framework applies to every target. It is added even
            // when it is empty.
            builder.DependencySets.Add(new PackageDependencySet(null, dependencies.Select(d => new PackageDependency(d.Id, VersionUtility.ParseVersionSpec(d.Range)))));
            // The file's text holds the id and version, so each package's contents differ.
            builder.Files.Add(new Content("lib/net48/" + id + ".txt", id + " " + version));
            var path = Path.Combine(Folder, id + "." + version + ".nupkg");
            using (var file = File.Create(path))
                builder.Save(file);
            return path;
        }

        public void Dispose()
        {
            // An IOException during delete is swallowed so it does not replace the test's own
            // result; other exceptions still propagate.
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }

        private sealed class Content : IPackageFile
        {
            private readonly string _text;

            public Content(string path, string text)
            {
                Path = path;
                _text = text;
            }

            public string Path { get; }
            public string EffectivePath => Path;
            public System.Runtime.Versioning.FrameworkName TargetFramework => null;
            public System.Collections.Generic.IEnumerable<System.Runtime.Versioning.FrameworkName> SupportedFrameworks => Enumerable.Empty<System.Runtime.Versioning.FrameworkName>();
            /// <summary>
            /// Returns a new stream on each call, so the file can be read more than once.
            /// </summary>
            public Stream GetStream() => new MemoryStream(System.Text.Encoding.UTF8.GetBytes(_text));
        }
    }
}
