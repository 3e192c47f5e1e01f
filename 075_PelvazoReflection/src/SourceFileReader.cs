/*
 * Reads text resources from an assembly, preferring the matching source file on disk when
 * AssemblyExtensions reports one. File contents are cached in the ITextFileStore together with the
 * file's last write time, and they are reread only when the file is newer. Without a source file,
 * text comes from the embedded manifest resource, and hashing is delegated to the
 * AssemblyResourceReader.
 */
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Pelvazo.Text;
using Pelvazo.Time.Formatting;

namespace Pelvazo.Reflection;

public class SourceFileReader : ISourceFileReader
{
    private readonly ITextFileStore _textFileCache;
    private readonly AssemblyResourceReader _assemblyResourceReader;
    public SourceFileReader(ITextFileStore textFileCache, AssemblyResourceReader assemblyResourceReader)
    {
        _textFileCache = textFileCache;
        _assemblyResourceReader = assemblyResourceReader;
    }

    /// <summary>
    /// Null from the source-file path, meaning no file name, falls through to the embedded
    /// resource.
    /// </summary>
    public string GetText(Assembly assembly, string resourceName) =>
        GetEmbeddedTextResourceSourceFile(assembly, resourceName)
        ?? StringResource.GetStringResource(assembly, resourceName);

    public string Hash(Assembly assembly, string resourceName)
    {
        var sourceFile = AssemblyExtensions.GetEmbeddedResourceSourceFileName(assembly, resourceName);
        if (sourceFile.IsNullOrEmpty()) return _assemblyResourceReader.Hash(assembly, resourceName);
        // The hash is the source path followed by its UTC write time formatted by ToIso8601.
        // Editing the file changes the hash without reading its contents.
        return sourceFile + File.GetLastWriteTimeUtc(sourceFile).ToIso8601();
    }

    private string GetEmbeddedTextResourceSourceFile(Assembly assembly, string resourceName)
    {
        var sourceFile = AssemblyExtensions.GetEmbeddedResourceSourceFileName(assembly, resourceName);
        if (sourceFile.IsNullOrEmpty()) return null;

        var textFile = _textFileCache[sourceFile];
        var sourceLastModified = File.GetLastWriteTimeUtc(sourceFile);
        // Say the cache holds a file stamped 10:00 and the disk now says 10:05. The file is reread
        // and stored with 10:05. With equal stamps, the cached text is returned.
        if (textFile == null || textFile.LastModified < sourceLastModified)
        {
            _textFileCache[sourceFile] = textFile =
                new TextFile(File.ReadAllText(sourceFile), sourceLastModified);
        }
        return textFile.Contents;
    }
}
