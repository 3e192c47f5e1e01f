/*
 * Exposes a Class string that identifies resource content.
 */
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Helpers
{
    public interface IResourceContentIdentifier
    {
        string Class { get; }
    }
}
