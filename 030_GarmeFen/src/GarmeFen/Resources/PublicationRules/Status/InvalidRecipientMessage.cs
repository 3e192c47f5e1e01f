/*
 * A log-only message saying a recipient of a publication rule is invalid; it names the rule path
 * and the user and changes no task state.
 */
using GarmeFen.Core.BackgroundTasks.Messaging;
using GarmeFen.Core.Resources;
using Pelvazo.Text;

namespace GarmeFen.Resources.PublicationRules.Status
{
    public class InvalidRecipientMessage : ILogMessage
    {
        private IResourcePath _publicationRulePath;
        private string _userName;

        public InvalidRecipientMessage(IResourcePath publicationRulePath, string userName)
        {
            _publicationRulePath = publicationRulePath;
            _userName = userName;
        }

        /// <summary>
        /// A rule with no path is shown with the not-persisted text instead of an escaped path; the
        /// user name is not checked and goes into the text as given.
        /// </summary>
        private string PublicationRulePath => _publicationRulePath == null ? PublishingText.NotPersisted : _publicationRulePath.EscapedPath;

        public string Text => PublicationRuleResourceText.Message_InvalidRecipient.FormatWith(PublicationRulePath, _userName);
    }
}
