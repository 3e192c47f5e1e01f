/*
 * Marks a Slack publication as a test run whose result is emailed to one test address instead of
 * being posted to the channel.
 */
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings.New;
using Pelvazo.Text;
using System.Collections.Generic;

namespace GarmeFen.Resources.PublicationRules {
    public class QueuedTestSlackPublication : QueuedSlackPublication {
        private string _testUserEmailAddress;

        public QueuedTestSlackPublication(PublicationCommonData commonData, FinalRecipient recipient, string testUserEmailAddress)
            : base(commonData, recipient) {
            _testUserEmailAddress = testUserEmailAddress;
        }

        /// <summary>
        /// Mirrors the folder test email: the subject comes from the recipient caption, details
        /// from the message builder, the rule-wide from address is used, and the files built for
        /// the item are attached. SlackTestPublicationProcessor supplies these arguments.
        /// </summary>
        public ContentBasedEmailInfo BuildTestResultMessage(ITestPublicationEmailMessageBuilder messageBuilder, IReadOnlyCollection<IFile> publishedFiles, PublicationRuleFromAddress publicationRuleFromAddress, ICultureProvider cultureProvider) {
            var subject = PublishingText.Subject_TestPublication.FormatWith(RecipientCaption);
            var message = messageBuilder.TestPublicationDetails(CommonData.Publication, this, Recipient);
            return new ContentBasedEmailInfo(_testUserEmailAddress, subject, message, publicationRuleFromAddress, publishedFiles);
        }


        [ForXmlSerializationOnly]
        public QueuedTestSlackPublication() {
        }

        /// <summary>
        /// Serialization-only access to the test address; otherwise it is set only by the
        /// constructor.
        /// </summary>
        public string TestUserEmailAddress {
            [ForXmlSerializationOnly]
            get {
                return _testUserEmailAddress;
            }
            [ForXmlSerializationOnly]
            set {
                _testUserEmailAddress = value;
            }
        }
    }
}
