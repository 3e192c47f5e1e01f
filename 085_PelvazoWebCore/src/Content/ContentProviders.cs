/*
 * Serves file content for paths of the form "base/relative" from several places.
 * PathContentProvider tries three places in order and returns the first hit. It first looks in the
 * source folder two levels above the app path, only when a switch is enabled. Next it looks in the
 * runtime folder that the path's content source maps to. Last it looks for an embedded resource in
 * that source's assembly. Both disk routes require a whitelisted extension and a full path inside
 * the allowed root folder. AssemblyContentProvider maps a path's first segment to an assembly
 * name. The combined providers pick the first non-null result. FileContentLoader wraps each hit in
 * a FileContent that holds a stream factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources.Blobs;
using Pelvazo.Collections;
using Pelvazo.Reflection;
using Pelvazo.Reflection.Assemblies;
using Pelvazo.Text;

namespace Pelvazo.Web.Core.Content
{
    public class AsyncCombinedContentProvider : IAsyncCombinedContentProvider
    {
        private readonly IEnumerable<IAsyncContentProvider> _contentProviders;

        public AsyncCombinedContentProvider(IEnumerable<IAsyncContentProvider> contentProviders)
        {
            _contentProviders = contentProviders;
        }

        public async Task<FileContent> Content(string path)
        {
            // WhenAll starts every provider and waits for all of them, so one faulted task faults
            // the whole call. Results keep the provider order, so the first non-null result in
            // that order wins, not the first to finish.
            return (await Task.WhenAll(_contentProviders.Select(cp => cp.Content(path)))
                .ConfigureAwait(false)).NotNull().FirstOrDefault();
        }
    }

    public class ContentPathResolver:IContentPathResolver
    {
        private readonly IEnumerable<IContentSource> _contentSources;

        public ContentPathResolver(IEnumerable<IContentSource> contentSources)
        {
            _contentSources = contentSources;
        }

        public ContentPath ResolvePath(string path)
        {
            var source = Source(path);

            if (source == null)
                throw new InvalidOperationException("No matching source for content path: " + path);

            // Example: with BasePath "Content", the path "Content/img/a.png" gives "img/a.png";
            // the +1 skips the slash.
            var relativePath = path.Substring(source.BasePath.Length + 1);

            return new ContentPath(source.BasePath, relativePath);
        }

        public IContentSource Source(string path)
        {
            // The added "/" stops base "Con" from matching "Content/x". When bases overlap, the
            // first matching source in the sequence wins.
            return _contentSources.FirstOrDefault(s => path.StartsWithOrdinal(s.BasePath + "/"));
        }
    }

    [SingleInstance(As = new[] { typeof(IContentProvider) })]
    public class PathContentProvider : IContentProvider
    {
        private readonly IContentPathResolver _contentPathResolver;
        private readonly IFileContentLoader _fileContentLoader;
        private readonly ApplicationAppPath _appPath;
        // Extension matching ignores case, so ".PNG" is accepted.
        private static IEnumerable<string> ContentExtensionWhiteList { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            ".svg", ".png", ".jpg", ".jpeg", ".gif", ".css", ".html", ".js",".json" , ".map", ".ttf"
        };

        public PathContentProvider(IContentPathResolver contentPathResolver, IFileContentLoader fileContentLoader, ApplicationAppPath appPath)
        {
            _contentPathResolver = contentPathResolver;
            _fileContentLoader = fileContentLoader;
            _appPath = appPath;
        }

        public FileContent Content(string path)
        {
            // The order is source tree, then runtime disk folder, then embedded resource; each
            // step returns null to pass to the next.
            return FromSource(path) ?? FromDisk(path) ?? FromAssembly(path);
        }

        private FileContent FromSource(string path)
        {
            // Two levels above the app path is treated as the source root. GetFullPath collapses
            // any ".." in the request, so the prefix test below sees the real location.
            var contentFullPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(_appPath, @"..\..", path));
            var sourceRootFullPath = System.IO.Path.GetFullPath(EnsureFolderPath(System.IO.Path.Combine(_appPath, @"..\..")));
            // All three conditions must hold, so when the switch is off this route always returns
            // null.
            if (!WebCoreSwitch.LoadContentFromSource.Enabled || !IsInWhiteList(contentFullPath) || !IsChildInFolder(sourceRootFullPath, contentFullPath))
                return null;

            return FileContent(contentFullPath);
        }

        private FileContent FromDisk(string path)
        {
            var contentSource = _contentPathResolver.Source(path);
            if (contentSource == null) return null;

            var contentSourceRuntimeFullPath = ContentSourceRuntimeFolderFullPath(contentSource);
            var contentFullPath = ContentFullPath(path, contentSource);
            // GetFullPath has already collapsed "..", so a path that climbs out of the runtime
            // folder fails this prefix test and returns null.
            if (!IsChildInFolder(contentSourceRuntimeFullPath, contentFullPath))
                return null;

            if (!IsInWhiteList(contentFullPath))
                return null;

            return FileContent(contentFullPath);
        }
        
        private string ContentSourceRuntimeFolderFullPath(IContentSource contentSource)
        {
            return System.IO.Path.GetFullPath(EnsureFolderPath(System.IO.Path.Combine(_appPath, CleanPath(contentSource.RuntimePath))));
        }

        private string ContentFullPath(string path, IContentSource contentSource)
        {
            // Replace swaps every occurrence of BasePath, not only the leading one. With BasePath
            // "Content" and RuntimePath "/Scripts", "Content/app.js" becomes "/Scripts/app.js" and
            // then "Scripts/app.js". The leading slash is trimmed because Path.Combine discards
            // the first argument when the second is rooted.
            var runtimeRelativePath =CleanPath(path.Replace(contentSource.BasePath, contentSource.RuntimePath));
            
            return System.IO.Path.GetFullPath(System.IO.Path.Combine(_appPath, runtimeRelativePath));
        }

        private static string EnsureFolderPath(string folderPath)
        {
            // The trailing separator makes the prefix test stop at a folder boundary, so a sibling
            // "ScriptsOld" does not pass as a child of "Scripts".
            return folderPath.EndsWith("/") ? folderPath : folderPath + "/";
        }

        private static string CleanPath(string path)
        {
            return path.TrimStart('/');
        }

        private static bool IsInWhiteList(string contentFullPath)
        {
            var fileExt = System.IO.Path.GetExtension(contentFullPath);
            return fileExt != null && ContentExtensionWhiteList.Contains(fileExt);
        }

        private static bool IsChildInFolder(string contentSourceRuntimeFullPath, string contentFullPath)
        {
            // The prefix comparison ignores case.
            return contentFullPath.StartsWith(contentSourceRuntimeFullPath, StringComparison.OrdinalIgnoreCase);
        }

        private FileContent FileContent(string fullPath)
        {
            return _fileContentLoader.FromDisk(fullPath);
        }

        private FileContent FromAssembly(string path)
        {
            var source = _contentPathResolver.Source(path);
            if (source == null) return null;

            // Example: BasePath "Content", assembly "My.Web" and path "Content/img/a.png" give
            // "My.Web/img/a.png" and then "My.Web.img.a.png".
            var embeddedResourceName = path.Replace(source.BasePath, ContentSource.Assembly(source).GetName().Name).Replace("/", ".");

            return _fileContentLoader.FromAssembly(ContentSource.Assembly(source), embeddedResourceName, System.IO.Path.GetFileName(path));
        }
    }
    
    [SingleInstance(As=new[]{typeof(ICombinedContentProvider)})]
    public class CombinedContentProvider : ICombinedContentProvider
    {
        private readonly IEnumerable<IContentProvider> _contentProviders;

        public CombinedContentProvider(IEnumerable<IContentProvider> contentProviders)
        {
            _contentProviders = contentProviders;
        }

        public FileContent Content(string path)
        {
            // Returns the first non-null content in the order of the injected providers, or null
            // if none has the path.
            return _contentProviders.Select(cp => cp.Content(path)).NotNull().FirstOrDefault();
        }
    }
    
    [SingleInstance(As = new[] { typeof(IContentProvider) })]
    public class AssemblyContentProvider : IContentProvider
    {
        private readonly IFileContentLoader _fileContentLoader;
        private readonly Dictionary<string, Assembly> _assembliesByName;

        public AssemblyContentProvider(IPelvazoAssemblyProvider pelvazoAssemblies, IFileContentLoader fileContentLoader)
        {
            _fileContentLoader = fileContentLoader;
            _assembliesByName = pelvazoAssemblies.Assemblies.ToDictionarySafe(a => a.GetName().Name);
        }

        public FileContent Content(string path)
        {
            // The first segment must be an assembly name: "My.Web/img/a.png" looks up "My.Web" and
            // then the resource "My.Web.img.a.png".
            var firstPart = path.Split('/').First();
            var assembly = _assembliesByName.Get(firstPart);
            if (assembly == null) return null;

            var embeddedResourceName = path.Replace("/", ".");

            return LoadEmbedded(assembly, embeddedResourceName);
        }

        private FileContent LoadEmbedded(Assembly assembly, string embeddedResourceName)
        {
            // The last two dot-separated parts are used as the file name: "My.Web.img.a.png" gives
            // "a.png".
            var resourceNameFileNamePart = embeddedResourceName.Split(".").TakeLast(2).Join(".");
            return _fileContentLoader.FromAssembly(assembly, embeddedResourceName, resourceNameFileNamePart);
        }
    }
    

    public class FileContent
    {
        /// <summary>
        /// Each CreateStream call opens a new stream, which the caller must dispose.
        /// </summary>
        private readonly Func<System.IO.Stream> _createStream;

        public FileContent(string contentType, Func<System.IO.Stream> createStream, DateTime lastModified)
        {
            _createStream = createStream;
            ContentType = contentType;
            LastModified = lastModified;
        }

        public System.IO.Stream CreateStream()
        {
            return _createStream();
        }

        public string ContentType { get; private set; }
        public DateTime LastModified { get; set; }
    }
    
    [SingleInstance(As = new[] { typeof(IFileContentLoader) })]
    public class FileContentLoader : IFileContentLoader
    {
        private readonly IAssemblyBuildTimeProvider _buildTimeProvider;
        private readonly IMimeTypeDetector _mimeTypeDetector;

        public FileContentLoader(IAssemblyBuildTimeProvider buildTimeProvider, IMimeTypeDetector mimeTypeDetector)
        {
            _buildTimeProvider = buildTimeProvider;
            _mimeTypeDetector = mimeTypeDetector;
        }

        public FileContent FromDisk(string sourceFilePath)
        {
            // A missing file returns null so the provider chain can fall through to the next
            // source.
            if (!System.IO.File.Exists(sourceFilePath))
                return null;

            var fileName = System.IO.Path.GetFileName(sourceFilePath);
            var lastModified = System.IO.File.GetLastWriteTimeUtc(sourceFilePath);
            // The file is opened again each time CreateStream is called, not here.
            return FileContent(() => new System.IO.FileStream(sourceFilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read), fileName, lastModified);
        }

        public FileContent FromAssembly(Assembly assembly, string resourceName, string fileName)
        {
            // The resource is checked for existence before the factory is built. Last-modified
            // time comes from the assembly's build time, not the resource.
            if (assembly.GetManifestResourceInfo(resourceName) != null)
                return FileContent(() => assembly.GetManifestResourceStream(resourceName), fileName, _buildTimeProvider.BuildTime(assembly));

            return null;
        }

        private FileContent FileContent(Func<System.IO.Stream> createStream, string fileName, DateTime lastModified)
        {
            string mimeType;
            // A stream is opened once to detect the MIME type and then disposed; later reads open
            // fresh streams through the same factory.
            using (var stream = createStream())
            {
                mimeType = _mimeTypeDetector.GetMimeType(fileName, stream);
            }

            return new FileContent(mimeType, createStream, lastModified);
        }
    }


}
