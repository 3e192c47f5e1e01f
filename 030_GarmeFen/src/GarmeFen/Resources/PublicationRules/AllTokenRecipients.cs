/*
 * Expands a fixed collection of recipient definitions into final recipients by running each
 * definition through a private visitor that calls the supplied resolver. User and group
 * definitions are resolved as security principals within the given organization. Email definitions
 * are resolved by address alone, without the organization.
 */
using GarmeFen.Core.Security;
using System.Collections.Generic;
using System.Linq;

namespace GarmeFen.Resources.PublicationRules {
    public class AllTokenRecipients : IRecipientGroup {
        private IReadOnlyCollection<Recipient> _recipients;

        public AllTokenRecipients(IReadOnlyCollection<Recipient> recipients) {
            _recipients = recipients;
        }

        public IEnumerable<FinalRecipient> GetRecipients(IRecipientResolver recipientResolver, Organization organization) {
            var resolverVisitor = new RecipientResolverVisitor(recipientResolver, organization);
            // SelectMany is lazy, so the resolver is called only when the result is enumerated,
            // and again on each enumeration. One visitor is shared by all recipients of a call.
            // Results are flattened in collection order and are not deduplicated.
            return _recipients.SelectMany(r => r.Accept(resolverVisitor));
        }


        private class RecipientResolverVisitor : IRecipientVisitor<IEnumerable<FinalRecipient>> {
            private IRecipientResolver _recipientResolver;
            private Organization _organization;

            public RecipientResolverVisitor(IRecipientResolver recipientResolver, Organization organization) {
                _recipientResolver = recipientResolver;
                _organization = organization;
            }

            public IEnumerable<FinalRecipient> UserRecipient(UserRecipient recipient) {
                return _recipientResolver.ForSecurityPrincipal(recipient.UserName, _organization);
            }

            public IEnumerable<FinalRecipient> GroupRecipient(GroupRecipient recipient) {
                // Resolves by the group's UserName through the same ForSecurityPrincipal call that
                // the user case makes.
                return _recipientResolver.ForSecurityPrincipal(recipient.UserName, _organization);
            }

            public IEnumerable<FinalRecipient> EmailRecipient(EmailRecipient recipient) {
                return _recipientResolver.ForEmail(recipient.Email);
            }
        }
    }
}
