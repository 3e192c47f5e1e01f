/*
 * Decorates a chat client with auditing: one shared auditor passes its injected background runner,
 * tenant alias, user provider and clock to each wrapper it builds.
 */
using Autofac.AttributeExtensions;
using Microsoft.Extensions.AI;
using SerilogTracing;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using Pelvazo.Threading;
using Pelvazo.Time;

namespace GarmeFen.Portal.Copilot;

[SingleInstance(As = [typeof(IChatClientAuditor)])]
public class ChatClientAuditor(IBackgroundRunner backgroundRunner,
                                TenantAlias tenantAlias,
                                IUserProvider userProvider, IClock clock) : IChatClientAuditor
{
    public IChatClient Auditing(IChatClient innerClient)
    {
        // Each call returns a new wrapper, so separate inner clients never share one.
        return new AuditingChatClient(innerClient, backgroundRunner, tenantAlias, userProvider, clock);
    }
}
