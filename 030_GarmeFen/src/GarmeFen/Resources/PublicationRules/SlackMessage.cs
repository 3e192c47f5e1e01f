/*
 * Mutable data holder for a Slack post: title, target channel, comment text and attached files.
 */
using GarmeFen.Core.Resources;
using System.Collections.Generic;

namespace GarmeFen.Resources.PublicationRules {
    public class SlackMessage {
        public string Title;
        public string Channel;
        public string Comment;
        public List<IFile> Attachments;
    }
}
