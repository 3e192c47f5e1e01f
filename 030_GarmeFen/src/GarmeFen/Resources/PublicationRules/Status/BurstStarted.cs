/*
 * Announces the start of a publication rule run and serves both as a log entry and as the message
 * that creates the background task. It stores the rule id, name, path, trigger and expected
 * publication count. CreateTask hands these, except the path, to a new PublicationTask together
 * with the id and queue time the caller supplies.
 */
using System;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.BackgroundTasks.Messaging;
using GarmeFen.Core.Resources;
using Pelvazo.Text;

namespace GarmeFen.Resources.PublicationRules.Status
{
    public class BurstStarted : ILogMessage, ITaskMessage
    {
        private readonly Guid _publicationRuleId;
        private readonly string _publicationRuleName;
        private readonly IResourcePath _publicationRulePath;
        private readonly string _trigger;
        private readonly int _totalPublications;

        public BurstStarted(
            Guid publicationRuleId,
            string publicationRuleName,
            IResourcePath publicationRulePath,
            string trigger,
            int totalPublications = 0)
        {
            // The name and trigger must be present. The path may be null, and the text then shows
            // the not-persisted wording.
            if (publicationRuleName == null)
            {
                throw new ArgumentNullException("publicationRuleName");
            }
            if (trigger == null)
            {
                throw new ArgumentNullException("trigger");
            }
            _publicationRuleId = publicationRuleId;
            _publicationRuleName = publicationRuleName;
            _publicationRulePath = publicationRulePath;
            _trigger = trigger;
            // Defaults to 0 when no count is passed; PublicationsQueued can set the total on the
            // task later.
            _totalPublications = totalPublications;
        }

        public string Text => PublishingText.Message_PublicationBurstStarted.FormatWith(PublicationRulePath);

        private string PublicationRulePath => _publicationRulePath == null ? PublishingText.NotPersisted : _publicationRulePath.EscapedPath;

        public ITask CreateTask(TaskId id, DateTime queuedTime)
        {
            return new PublicationTask(id, queuedTime, _publicationRuleId, _publicationRuleName, _trigger, _totalPublications);
        }
    }
}
