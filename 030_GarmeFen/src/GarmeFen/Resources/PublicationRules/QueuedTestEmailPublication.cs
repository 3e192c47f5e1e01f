/*
 * Turns an email publication into a test run. The email is built exactly as for the real
 * recipient, then redirected to one test address and marked so the tester can see whom it was
 * meant for.
 */
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings.New;
using GarmeFen.Resources.RichTextObjects;
using Pelvazo.Text;
using System.Xml.Serialization;

namespace GarmeFen.Resources.PublicationRules {
    public class QueuedTestEmailPublication : QueuedEmailPublication {
        private string _testUserEmailAddress;

        public QueuedTestEmailPublication(PublicationCommonData commonData, FinalRecipient recipient, string testUserEmailAddress)
            : base(commonData, recipient) {
            _testUserEmailAddress = testUserEmailAddress;
        }

        public override ContentBasedEmailInfo BuildEmail(IPublicationAttachmentGenerator publicationAttachmentGenerator, IResourcePathFactory resourcePathFactory, IRichTextEvaluatorFactory richTextEvaluatorFactory, PublicationRuleFromAddress publicationRuleFromAddress) {
            var email = base.BuildEmail(publicationAttachmentGenerator, resourcePathFactory, richTextEvaluatorFactory, publicationRuleFromAddress);

            // For a subject "Sales", the result is the real recipient's address in square
            // brackets, a space, then "Sales". A null subject leaves just the bracketed prefix.
            email.Subject = @"[" + Recipient.EmailAddress + @"] " + email.Subject;
            email.MessageHtml = TestPublicationDetails(resourcePathFactory) + email.MessageHtml;

            // Clearing first drops the real recipient, so only the test address receives the
            // email.
            email.ClearTo();
            email.AddTo(_testUserEmailAddress);
            return email;
        }

        private string TestPublicationDetails(IResourcePathFactory resourcePathFactory) {
            return new TestPublicationEmailMessageBuilder(resourcePathFactory).TestPublicationDetails(CommonData.Publication, this, Recipient);
        }


        [ForXmlSerializationOnly]
        public QueuedTestEmailPublication() {
        }

        /// <summary>
        /// Exposes the test address so that XML serialization can save and restore it; otherwise
        /// the field is set only by the constructor.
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
