/*
 * Base for client recipients: shared display fields plus ToRecipient, which each kind implements
 * to produce its stored recipient. CssClasses starts as an empty sequence, so it is only null if
 * set so.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Resources.PublicationRules;

namespace GarmeFen.Portal.Models.Recipients
{

    public abstract class ClientRecipient
    {
        protected static readonly string IsRecipientMissingClass = "is-recipient-missing";

        
        public string FullName { get; set; }
        public string Name { get; set; }
        public string Id { get; set; }
        public string Tooltip { get; set; }
        public IEnumerable<string> CssClasses { get; set; } = Enumerable.Empty<string>();

        public abstract Recipient ToRecipient();
    }
}
