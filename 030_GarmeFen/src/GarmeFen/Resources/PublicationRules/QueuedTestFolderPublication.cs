/*
 * Marks a folder publication as a test run whose result goes by email to one test address instead
 * of into the folders.
 */
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings.New;
using Pelvazo.Text;
using System.Collections.Generic;

namespace GarmeFen.Resources.PublicationRules {
    public class QueuedTestFolderPublication : QueuedFolderPublication {
        private string _testUserEmailAddress;

        public QueuedTestFolderPublication(PublicationCommonData commonData, FinalRecipient recipient, string testUserEmailAddress)
            : base(commonData, recipient) {
            _testUserEmailAddress = testUserEmailAddress;
        }

        /// <summary>
        /// Builds an email addressed only to the test address, with a subject formatted from the
        /// recipient caption, details from the message builder, the rule-wide from address, and the
        /// published files as attachments. FolderTestPublicationProcessor calls this after the
        /// folder build.
        /// </summary>
        public ContentBasedEmailInfo BuildTestResultEmail(ITestPublicationEmailMessageBuilder messageBuilder, IReadOnlyCollection<IFile> publishedFiles, PublicationRuleFromAddress publicationRuleFromAddress, ICultureProvider cultureProvider) {
            var subject = PublishingText.Subject_TestPublication.FormatWith(RecipientCaption);
            var message = messageBuilder.TestPublicationDetails(CommonData.Publication, this, Recipient);
            return new ContentBasedEmailInfo(_testUserEmailAddress, subject, message, publicationRuleFromAddress, publishedFiles);
        }


        [ForXmlSerializationOnly]
        public QueuedTestFolderPublication() {
        }

        /// <summary>
        /// Serialization-only access to the test address.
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
