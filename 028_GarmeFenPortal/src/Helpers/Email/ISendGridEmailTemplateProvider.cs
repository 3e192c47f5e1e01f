/*
 * Looks up SendGrid email template info by template code and brand, returning a Maybe that can be
 * empty.
 */
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core;
using Pelvazo.Collections;

namespace GarmeFen.Portal.Helpers.Email;

public interface ISendGridEmailTemplateProvider
{
    Task<Maybe<EmailTemplateInfo>> FindTemplate(string templateCode, string brand, CancellationToken cancellationToken);
}
