/*
 * Wraps a non-null file extension string in the case-insensitive typed string base.
 */
using Pelvazo.Attributes;
using Pelvazo.Primitives;

namespace GarmeFen.Core.Resources.Blobs
{
    public class FileExtension : CaseInsensitiveTypedString
    {
        public FileExtension([NotNull] string extension) : base(extension) { }
    }
}
