// Sends e-mails built from content or from a template (written from its callers: 028's SwitchingEmailDistributor,
// which implements it over SMTP or SendGrid, and the publication processors of 030 and 028's helpers). The Safe
// variants report success instead of throwing.
using System.Threading;
using System.Threading.Tasks;

namespace GarmeFen.Core
{
	public interface IEmailDistributor
	{
		Task Distribute(ContentBasedEmailInfo distributionInfo, CancellationToken cancellationToken);

		Task<bool> DistributeSafe(ContentBasedEmailInfo distributionInfo, CancellationToken cancellationToken);

		Task Distribute(TemplateBasedEmailInfo distributionInfo, CancellationToken cancellationToken);

		Task<bool> DistributeSafe(TemplateBasedEmailInfo distributionInfo, CancellationToken cancellationToken);
	}
}
