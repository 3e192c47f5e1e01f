/*
 * Holds one resolved delivery target (user, folder, email address, Slack channel and caption) and
 * derives captions and history details from it. Identity rests on user, folder and email address
 * only; caption, channel and validity play no part in Equals or GetHashCode. Virtual members let
 * subclasses supply filters or another recipient name.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Pelvazo.Attributes;
using GarmeFen.Core.Publications;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.Filters;
using Pelvazo.Utilities;
#nullable enable
namespace GarmeFen.Resources.PublicationRules
{
    public class FinalRecipient : IFilterProvider
    {
        public ResourceReference<Folder>? Folder { get; set; }

        [CanBeNull]
        public User? User { get; set; }

        public string? EmailAddress { get; set; }

        public string? Caption { get; set; }

        public string? Channel { get; set; }

        public void RunDiagnostics(ICubeConnectionInfo connection)
        {
        }

        /// <summary>
        /// The property is not serialized, so a deserialized recipient starts as valid again.
        /// </summary>
        [XmlIgnore]
        public bool IsValid { get; set; } = true;

        public virtual IEnumerable<IFilter> FilterComponentsForCatalog(string catalog)
        {
            return Array.Empty<IFilter>();
        }

        /// <summary>
        /// A name N and an address A give "N (A)"; with no name, only the address is returned, and
        /// that may itself be null.
        /// </summary>
        public string EmailRecipientCaption
        {
            get
            {
                var recipientName = RecipientName;

                if (recipientName != null)
                {
                    return $"{recipientName} ({EmailAddress})";
                }

                return EmailAddress;
            }
        }

        protected virtual string? RecipientName => User?.FullName;

        public string FolderRecipientCaption(IResourcePathFactory resourcePathFactory)
        {
            if (Folder != null)
            {
                return resourcePathFactory.Create(Folder.Id).EscapedPath;
            }

            // A recipient without a folder gets an empty caption.
            return string.Empty;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return obj.IfIs((FinalRecipient r) =>
                Equals(User, r.User) && Equals(Folder, r.Folder) && string.Equals(EmailAddress, r.EmailAddress));
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Each field is multiplied by 397 before the next is XORed in, which mixes the
                // three fields in order. Unchecked lets the product wrap instead of throwing in a
                // checked build.
                var hashCode = User != null ? User.GetHashCode() : 0;
                hashCode = (hashCode * 397) ^ (Folder != null ? Folder.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (EmailAddress != null ? EmailAddress.GetHashCode() : 0);
                return hashCode;
            }
        }

        /// <summary>
        /// History records only the email address, the met conditions and the sender; user and
        /// folder are left out.
        /// </summary>
        public virtual IPublicationResult BuildHistoryDetails(List<ResourceReference<Resource>> conditionsMet,
            string? sentByUserName) =>
            new PublicationResult
            {
                Email = EmailAddress,
                ConditionsMet = conditionsMet,
                SentByUserName = sentByUserName
            };
    }
}
