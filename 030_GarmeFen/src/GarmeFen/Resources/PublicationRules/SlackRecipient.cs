/*
 * Defines a recipient group for a single Slack channel, captioned with the run-as user's full
 * name. Neither the resolver nor the organization is used.
 */
using GarmeFen.Core.Security;
using Pelvazo.Text;
using System.Collections.Generic;

namespace GarmeFen.Resources.PublicationRules {
    public class SlackRecipient : IRecipientGroup {
        private string _channel;
        private string _runAsUserFullName;

        public SlackRecipient(string channel, string runAsUserFullName) {
            _channel = channel;
            _runAsUserFullName = runAsUserFullName;
        }

        public IEnumerable<FinalRecipient> GetRecipients(IRecipientResolver recipientResolver, Organization organization) {
            // A null or empty channel yields no recipients at all, rather than one recipient
            // without a target.
            if (!_channel.IsNullOrEmpty()) {
                yield return new FinalRecipient { Channel = _channel, Caption = _runAsUserFullName };
            }
        }
    }
}
