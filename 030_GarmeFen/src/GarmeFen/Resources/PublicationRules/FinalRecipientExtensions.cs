using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.PublicationRules
{
    public static class FinalRecipientExtensions
    {
        /// <summary>
        /// Copies every field, including Channel, so a slicing applied after the Slack destination has
        /// set a channel keeps it.
        /// </summary>
        public static SlicedFinalRecipient SlicedBy(this FinalRecipient recipient, IPelvazoMember member,
            string slicingCatalog)
        {
            return new SlicedFinalRecipient(member, slicingCatalog)
            {
                User = recipient.User,
                EmailAddress = recipient.EmailAddress,
                Folder = recipient.Folder,
                Caption = recipient.Caption,
                IsValid = recipient.IsValid,
                Channel = recipient.Channel
            };
        }
    }
}
