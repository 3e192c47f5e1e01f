/*
 * Offers the same four signatures as ISendGridEmailDistributor for SMTP. Distribute and
 * DistributeSafe cover content-based and template-based email, and DistributeSafe returns a bool.
 */
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core;

namespace GarmeFen.Portal.Helpers.Email;

public interface ISmtpEmailDistributor
{
    Task Distribute(ContentBasedEmailInfo distributionInfo, CancellationToken cancellationToken);
    Task<bool> DistributeSafe(ContentBasedEmailInfo distributionInfo, CancellationToken cancellationToken);
    
    Task Distribute(TemplateBasedEmailInfo distributionInfo, CancellationToken cancellationToken);
    Task<bool> DistributeSafe(TemplateBasedEmailInfo distributionInfo, CancellationToken cancellationToken);
}
