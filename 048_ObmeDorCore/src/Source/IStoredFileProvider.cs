/*
 * Exposes a stored file's presence, name, content hash, an ambiguity flag and a stream over its
 * content.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace ObmeDor.Core.Source;

public interface IStoredFileProvider                                                    
{
    IStoredFileStreamProvider StoredFile { get; }
}

public interface IStoredFileStreamProvider
{
    /// <summary>
    /// A true HasFile lets the compiler treat FileName and ContentHash as non-null.
    /// </summary>
    [MemberNotNullWhen(true, nameof(FileName), nameof(ContentHash))]
    bool HasFile { get; }                                                 
    
    string? FileName { get; }
    
    string? ContentHash { get; }

    bool AmbiguousFile { get; }

    Stream OpenStream();
}
