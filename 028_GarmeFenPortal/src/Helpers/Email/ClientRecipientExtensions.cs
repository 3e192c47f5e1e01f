/*
 * Converts recipients both ways: ToRecipients lazily maps each ClientRecipient through its own
 * ToRecipient, while ToClientRecipients visits each Recipient with a new ClientRecipientFactory,
 * filters the results through NotNull and builds a list at once.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Portal.Models.Recipients;
using GarmeFen.Resources.PublicationRules;
using Pelvazo.Collections;

namespace GarmeFen.Portal.Helpers.Email
{
    public static class ClientRecipientExtensions
    {
        public static IEnumerable<Recipient> ToRecipients(this IEnumerable<ClientRecipient> recipients)
        {
            return recipients.Select(r => r.ToRecipient());
        }

        public static IEnumerable<ClientRecipient> ToClientRecipients(this IEnumerable<Recipient> recipients)
        {
            return recipients.Select(r => r.Accept(new ClientRecipientFactory())).NotNull().ToList();
        }
    }
}
