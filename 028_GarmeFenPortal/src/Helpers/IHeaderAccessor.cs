/*
 * Read-only indexer that returns a header value by header name.
 */
namespace GarmeFen.Portal.Helpers
{
    public interface IHeaderAccessor
    {
        string this[string name] { get; }
    }
}
