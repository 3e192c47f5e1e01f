using System;
using System.Collections.Concurrent;

namespace Pelvazo.Reflection;

/// <summary>
/// The source files SourceFileReader has read, kept in memory by path for the life of the store
/// (one per FeatureSwitchedTextReader); null for a path not read yet. Paths compare ignoring case,
/// as Windows file names do.
/// </summary>
public class TextFileStore : ITextFileStore
{
    private readonly ConcurrentDictionary<string, TextFile> _files = new(StringComparer.OrdinalIgnoreCase);

    public TextFile this[string key]
    {
        get => _files.TryGetValue(key, out var file) ? file : null;
        set => _files[key] = value;
    }
}
