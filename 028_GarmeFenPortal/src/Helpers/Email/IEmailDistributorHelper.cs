/*
 * Validates and logs content-based or template-based email info, returning a bool.
 */
using GarmeFen.Core;

namespace GarmeFen.Portal.Helpers.Email;

public interface IEmailDistributorHelper
{
    bool ValidateAndLogEmail(ContentBasedEmailInfo distributionInfo);
    bool ValidateAndLogEmail(TemplateBasedEmailInfo distributionInfo);
}
