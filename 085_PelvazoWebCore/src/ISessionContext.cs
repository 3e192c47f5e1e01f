/*
 * Exposes the SessionId of the current session context.
 */
namespace Pelvazo.Web.Core
{
    public interface ISessionContext
    {
        SessionId SessionId { get; }
    }
}
