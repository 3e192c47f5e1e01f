/*
 * Immutable record pairing file text with its last write time. SourceFileReader compares that time
 * to decide whether to reread the file.
 */
using System;

namespace Pelvazo.Reflection;

public record TextFile(string Contents, DateTime LastModified);
