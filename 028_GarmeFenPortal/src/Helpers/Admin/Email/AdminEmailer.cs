/*
 * Finds the administrators' e-mail addresses in the global policy and sends each one the same
 * message, either as ready text or as a named template with JSON data. Both send methods call
 * AllAdminEmailAddresses afresh, so role changes are seen on the next send. Messages go out one
 * per address, in order, and each send is awaited before the next starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using Newtonsoft.Json.Linq;
using Pelvazo.Text;

namespace GarmeFen.Portal.Helpers.Admin.Email
{
    /// <summary>
    /// E-mails the system administrators: the users (directly or through a group) the global policy gives the system
    /// administrator role, each with an e-mail address, one e-mail each from the publication rules' sender address.
    /// </summary>
    public class AdminEmailer : IAdminEmailer
    {
        private readonly IPolicyHelper _policyHelper;
        private readonly IEmailDistributor _emailDistributor;
        private readonly PublicationRuleFromAddress _fromAddress;

        public AdminEmailer(IPolicyHelper policyHelper, IEmailDistributor emailDistributor, PublicationRuleFromAddress fromAddress)
        {
            _policyHelper = policyHelper;
            _emailDistributor = emailDistributor;
            _fromAddress = fromAddress;
        }

        public IEnumerable<string> AllAdminEmailAddresses()
        {
            // Policy and user reads run under SystemUserContext. The ToList calls force both
            // queries to run before the using block disposes that context; a deferred query would
            // otherwise be enumerated outside it.
            using (new SystemUserContext())
            {
                var globalPolicy = _policyHelper.GlobalPolicy;
                // Only roles assigned directly on the global policy's user mappings are checked,
                // matched by the system administrator role's id.
                var administrators = globalPolicy.UserRoleMapping.Users
                    .Where(principal => _policyHelper.GetDirectlyAssignedRoles(principal, globalPolicy)
                        .Any(role => role.Id == DefaultRoles.SystemAdministratorRoleGuid))
                    .ToList();

                // Users with an empty address are dropped. Addresses that differ only in letter
                // case count once, so such a pair receives a single mail.
                return User.GetAllUsers(administrators)
                    .Select(user => user.Email)
                    .Where(email => email.IsNotEmpty())
                    .Distinct(StringComparer.OrdinalIgnoreCase)
                    .ToList();
            }
        }

        public async Task EmailAllAdmins(LocalizedEmail message, CancellationToken cancellationToken)
        {
            // Subject and body are resolved once, before the loop, so every administrator gets
            // identical text.
            var subject = message.SubjectToLocalizableString().Value;
            var body = message.BodyToLocalizableString().Value;
            foreach (var address in AllAdminEmailAddresses())
            {
                // If one Distribute call throws or is cancelled, the loop stops there and the
                // remaining addresses receive nothing.
                await _emailDistributor.Distribute(new ContentBasedEmailInfo(address, subject, body, (string)_fromAddress), cancellationToken).ConfigureAwait(false);
            }
        }

        public async Task EmailAllAdminsFromTemplate(string templateCode, JObject templateData, CancellationToken cancellationToken)
        {
            foreach (var address in AllAdminEmailAddresses())
            {
                // TemplateBasedEmailInfo takes the sender first and the recipient second, the
                // reverse of ContentBasedEmailInfo above.
                await _emailDistributor.Distribute(new TemplateBasedEmailInfo((string)_fromAddress, address, templateCode, templateData), cancellationToken).ConfigureAwait(false);
            }
        }
    }
}
