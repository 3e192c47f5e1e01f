/*
 * Acts as the last check before an email is handed to the transport. It asks the domain restrictor
 * whether the recipients must be blocked and, if so, logs a warning naming the current domain and
 * returns false. Otherwise it logs an informational send entry and returns true. The content
 * overload adds attachment names and the subject to the log, the template overload the template
 * code, and the caller decides what a false result means.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
 
using Pelvazo.Collections;
using Pelvazo.Text;

namespace GarmeFen.Portal.Helpers.Email
{
    [SingleInstance(As = new[] {typeof(IEmailDistributorHelper)})]
    public class EmailDistributorHelper : IEmailDistributorHelper
    {
        private readonly IEmailDomainRestrictor _emailRestrictor;
        private readonly ILogger _logger;

        public EmailDistributorHelper(IEmailDomainRestrictor emailRestrictor, ILogger logger)
        {
            _emailRestrictor = emailRestrictor;
            _logger = logger;
        }

        public bool ValidateAndLogEmail(ContentBasedEmailInfo distributionInfo)
        {
            // Attachment file names are joined with ", " for the log, and a null collection is
            // logged as the literal "none" so the property is always present.
            var attachments = distributionInfo.Attachments == null
                ? "none"
                : distributionInfo.Attachments.Select(a => a.FileName).Join(", ");
            // Passing true makes Serilog destructure the recipient collection, so it is logged as
            // a structured list rather than one string.
            var loggerWithProperties = _logger.ForContext("Recipients", distributionInfo.To, true)
                .ForContext("Attachments", attachments);
            if (_emailRestrictor.ShouldBlock(distributionInfo.To))
            {
                loggerWithProperties.ForContext("Subject", distributionInfo.Subject)
                    .Warning("Prevented sending suspected client email from possible Pelvazo domain {Domain}",
                        PrincipalHelper.CurrentDomainName ?? "(unknown)");
                return false;
            }
            loggerWithProperties.Information("Sending email {Subject}", distributionInfo.Subject ?? "(no subject)");
            return true;
        }

        public bool ValidateAndLogEmail(TemplateBasedEmailInfo distributionInfo)
        {
            var logger = _logger.ForContext("Recipients", distributionInfo.To, true);
            if (_emailRestrictor.ShouldBlock(distributionInfo.To))
            {
                logger.ForContext("Template", distributionInfo.TemplateCode)
                    .Warning("Prevented sending suspected client email from possible Pelvazo domain {Domain}",
                        PrincipalHelper.CurrentDomainName ?? "(unknown)");
                return false;
            }
            logger.Information("Sending email {Template}", distributionInfo.TemplateCode);
            return true;
        }
    }
}
