using GarmeFen.Core.Security;
using Pelvazo.CubeModel;
using Pelvazo.Query.CubeModel;
using System.Collections.Generic;
using System.Linq;

namespace GarmeFen.Resources.PublicationRules {
    /// <summary>
    /// Expands slice members into Slack recipients, each bound to the member it was sliced by.
    /// </summary>
    public class SlackSliceRecipients : IRecipientGroup {
        private IReadOnlyCollection<IPelvazoMember> _recipientMembers;
        private string _slicingCatalog;

        public SlackSliceRecipients(IReadOnlyCollection<IPelvazoMember> recipientMembers, string slicingCatalog) {
            _recipientMembers = recipientMembers;
            _slicingCatalog = slicingCatalog;
        }

        public IEnumerable<FinalRecipient> GetRecipients(IRecipientResolver recipientResolver, Organization organization) {
            // Members that are not PelvazoMember are skipped. Each caption may resolve to zero or
            // more recipients, and each one is tagged with its slicing member and catalog.
            return _recipientMembers.OfType<PelvazoMember>()
                                    .SelectMany(m => recipientResolver.ForSlack(m.Caption)
                                                                      .Select(r => r.SlicedBy(m, _slicingCatalog)));
        }
    }
}
