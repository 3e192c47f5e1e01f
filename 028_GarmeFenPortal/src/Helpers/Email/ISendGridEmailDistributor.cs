/*
 * Distributes email through SendGrid, for both content-based and template-based email info. Each
 * kind has Distribute returning a plain Task and DistributeSafe returning a bool result, and every
 * call takes a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core;

namespace GarmeFen.Portal.Helpers.Email;

public interface ISendGridEmailDistributor
{
    Task Distribute(ContentBasedEmailInfo distributionInfo, CancellationToken cancellationToken);
    Task<bool> DistributeSafe(ContentBasedEmailInfo distributionInfo, CancellationToken cancellationToken);
    
    Task Distribute(TemplateBasedEmailInfo distributionInfo, CancellationToken cancellationToken);
    Task<bool> DistributeSafe(TemplateBasedEmailInfo distributionInfo, CancellationToken cancellationToken);
}
