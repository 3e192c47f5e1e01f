/*
 * Contract for a get/set store of TextFile records by string key. SourceFileReader keys it by
 * source path.
 */
namespace Pelvazo.Reflection
{
    public interface ITextFileStore
    {
        TextFile this[string key] { get; set; }
    }
}
