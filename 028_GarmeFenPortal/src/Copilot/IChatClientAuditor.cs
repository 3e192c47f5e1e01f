/*
 * Wraps the given inner IChatClient in a client that audits its use.
 */
using Microsoft.Extensions.AI;

namespace GarmeFen.Portal.Copilot
{
    public interface IChatClientAuditor
    {
        IChatClient Auditing(IChatClient innerClient);
    }
}
