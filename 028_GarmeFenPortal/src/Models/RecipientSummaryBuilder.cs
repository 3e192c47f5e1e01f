/*
 * Maps each publication-rule recipient kind to a single value node for summaries. User and group
 * recipients show their user name, and email recipients show their address.
 */
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using GarmeFen.Resources.PublicationRules;


namespace GarmeFen.Portal.Models {
    public class RecipientSummaryBuilder : IRecipientVisitor<ISummaryNode> 
    {
        public ISummaryNode UserRecipient(UserRecipient recipient) {
            return new ValueNode(recipient.UserName);
        }

        public ISummaryNode GroupRecipient(GroupRecipient recipient)
        {
            return new ValueNode(recipient.UserName);
        }

        public ISummaryNode EmailRecipient(EmailRecipient recipient) {
            return new ValueNode(recipient.Email);
        }
    }
}
