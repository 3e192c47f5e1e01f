/*
 * Wraps a bare email address as a client recipient, using the address as its id, name and full
 * name. ToRecipient turns it back into an email recipient that carries only the address.
 */
using GarmeFen.Resources.PublicationRules;

namespace GarmeFen.Portal.Models.Recipients
{
    public class ClientEmailRecipient : ClientRecipient
    {
        public string Email { get; set; }
        public static ClientEmailRecipient FromEmail(string email)
        {
            return new ClientEmailRecipient()
            {
                Email = email,
                FullName = email,
                Name = email,
                Id = email
            };
        }

        public override Recipient ToRecipient()
        {
            return new EmailRecipient()
            {
                Email = Email
            };
        }
    }
}
