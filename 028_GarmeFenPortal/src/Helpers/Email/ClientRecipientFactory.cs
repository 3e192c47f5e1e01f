/*
 * Visitor that turns each kind of domain recipient into its client-side form: user and group
 * recipients are rebuilt from their UserName, email recipients from their Email address. It holds
 * no fields, so one instance per visit costs nothing.
 */
using GarmeFen.Portal.Models.Recipients;
using GarmeFen.Resources.PublicationRules;

namespace GarmeFen.Portal.Helpers.Email
{
    public class ClientRecipientFactory : IRecipientVisitor<ClientRecipient>
    {
        public ClientRecipient UserRecipient(UserRecipient recipient)
        {
            return ClientUserRecipient.FromUserName(recipient.UserName);
        }

        public ClientRecipient GroupRecipient(GroupRecipient recipient)
        {
            return ClientGroupRecipient.FromUserName(recipient.UserName);
        }

        public ClientRecipient EmailRecipient(EmailRecipient recipient)
        {
            return ClientEmailRecipient.FromEmail(recipient.Email);
        }
    }
}
