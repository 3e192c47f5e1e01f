/*
 * Defines a recipient group that yields exactly one recipient: the configured destination folder,
 * captioned with the run-as user's full name. Neither the resolver nor the organization is
 * consulted.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using System.Collections.Generic;

namespace GarmeFen.Resources.PublicationRules {
    public class CustomFolderRecipient : IRecipientGroup {
        private ResourceReference<Folder> _destination;
        private string _runAsUserFullName;

        public CustomFolderRecipient(ResourceReference<Folder> destination, string runAsUserFullName) {
            _destination = destination;
            _runAsUserFullName = runAsUserFullName;
        }

        /// <summary>
        /// The destination is not checked here; QueuedFolderPublication.HasValidRecipient reports
        /// false when the recipient's Folder is null.
        /// </summary>
        public IEnumerable<FinalRecipient> GetRecipients(IRecipientResolver recipientResolver, Organization organization) {
            yield return new FinalRecipient { Folder = _destination, Caption = _runAsUserFullName };
        }
    }
}
