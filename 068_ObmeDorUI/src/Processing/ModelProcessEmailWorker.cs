/*
 * Sends an HTML notification email when a model-processing task finishes, if the work item's email
 * settings ask for one. SendProcessNotification looks the task up by id,
 * ShouldSendNotificationEmail matches the final status against the trigger, and BuildEmail
 * assembles the body from a header link, the folder path, a coloured status line and, when
 * available, publishing details. The task's log is attached as a plain-text file when it can be
 * read, and is trimmed to a byte budget when the cloud setting is on. The finished email goes to
 * the background runner for delivery instead of being sent inline.
 */
namespace ObmeDor.UI.Processing
{
    using GarmeFen.Core;
    using GarmeFen.Core.BackgroundTasks;
    using GarmeFen.Core.Resources;
    using GarmeFen.Core.Security;
    using GarmeFen.Core.Settings.New;
    using Pelvazo.Collections;
    using Pelvazo.Exceptions;
    using Pelvazo.Helpers;
    using ObmeDor.Core.DomainModel;
    using ObmeDor.UI.Resources;
    using Pelvazo.Text;
    using ObmeDor.UI.Localization;
    using System;
    using Pelvazo.Time.Formatting.TimeFormatter;
    using Pelvazo.Time;
    using Pelvazo.Web.Core.Models.BackgroundTasks;
    using Pelvazo.Web.Core.Api;
    using System.Collections.Generic;
    using System.Reactive;
    using System.Text;
    using Pelvazo.Threading;
    using System.Linq;


    public class ModelProcessEmailWorker : IModelProcessEmailWorker
    {
        private IBackgroundTaskRepository backgroundTaskRepository;
        private ITimeFormatter timeFormatter;
        private IClock clock;
        private ITaskLogMessageProvider messageProvider;
        private IResourceFolderPathProvider folderPathProvider;
        private IResourceUrlResolver resourceUrlResolver;
        private ITaskLogFileNameBuilder logFileNameBuilder;
        private IUserEmailProvider userEmailProvider;
        private IFindPublishedModelResource findPublishedModelResource;
        private IBackgroundRunner runner;
        private PublicationRuleFromAddress publicationRuleFromAddress;
        private ITaskFailureReasonProvider failureReasonProvider;
        private IInsecureResourceService insecureResourceService;
        private IIsInCloudSetting isInCloud;

        /// <summary>
        /// 25_600 KiB is 26,214,400 bytes, the budget for the attachment as it appears in the
        /// encoded email.
        /// </summary>
        private const int SendGridLogFileMaxBytes = 25_600 * 1024; // Makes resulting email under 25mb


        public ModelProcessEmailWorker(
            IBackgroundTaskRepository backgroundTaskRepository,
            ITimeFormatter timeFormatter,
            IClock clock,
            ITaskLogMessageProvider messageProvider,
            IResourceFolderPathProvider folderPathProvider,
            IResourceUrlResolver resourceUrlResolver,
            ITaskLogFileNameBuilder logFileNameBuilder,
            IUserEmailProvider userEmailProvider,
            IFindPublishedModelResource findPublishedModelResource,
            IBackgroundRunner runner,
            PublicationRuleFromAddress publicationRuleFromAddress,
            ITaskFailureReasonProvider failureReasonProvider,
            IInsecureResourceService insecureResourceService,
            IIsInCloudSetting isInCloud
            )
        {
            this.backgroundTaskRepository = backgroundTaskRepository;
            this.timeFormatter = timeFormatter;
            this.clock = clock;
            this.messageProvider = messageProvider;
            this.folderPathProvider = folderPathProvider;
            this.resourceUrlResolver = resourceUrlResolver;
            this.logFileNameBuilder = logFileNameBuilder;
            this.userEmailProvider = userEmailProvider;
            this.findPublishedModelResource = findPublishedModelResource;
            this.runner = runner;
            this.publicationRuleFromAddress = publicationRuleFromAddress;
            this.failureReasonProvider = failureReasonProvider;
            this.insecureResourceService = insecureResourceService;
            this.isInCloud = isInCloud;
        }

        public void SendProcessNotification(ModelProcessWorkItem item, TaskStatus status)
        {
            // If the id does not resolve to a ModelProcessTask, for example because it maps to
            // some other task type, nothing is sent.
            if( !(this.backgroundTaskRepository[item.TaskId] is ModelProcessTask task) )
                return;

            if( ShouldSendNotificationEmail(item, status) )
            {
                ContentBasedEmailInfo email = this.BuildEmail(item, task, status);
                SendEmail(email);
            }
        }

        /// <summary>
        /// Work items with no process configuration never send mail. Failed and Cancelled send for
        /// both the Failure and Always triggers, Succeeded sends only for Always, and any other
        /// status sends nothing; for example, EmailOn = Failure with status Succeeded returns
        /// false.
        /// </summary>
        static bool ShouldSendNotificationEmail(ModelProcessWorkItem item, TaskStatus status)
        {
            if( !item.ProcessConfigurationId.HasValue )
                return false;

            switch( status )
            {
                case TaskStatus.Failed:
                    return item.EmailOn == ProcessEmailTrigger.Failure || item.EmailOn == ProcessEmailTrigger.Always;

                case TaskStatus.Cancelled:
                    return item.EmailOn == ProcessEmailTrigger.Failure || item.EmailOn == ProcessEmailTrigger.Always;

                case TaskStatus.Succeeded:
                    return item.EmailOn == ProcessEmailTrigger.Always;

                default:
                    return false;
            }
        }

        /// <summary>
        /// The body is built in order: header link, folder path, status line, then publishing info,
        /// all inside one div that sets the font. The sender address is also copied on CC.
        /// </summary>
        private ContentBasedEmailInfo BuildEmail(ModelProcessWorkItem item, ModelProcessTask task, TaskStatus taskStatus)
        {
            StringBuilder message = new StringBuilder();
            message.AppendLine("<div style=\"font-family: \'segoe ui\'\">");

            AppendModelHeader(message, item, task);
            message.AppendLine("<br />");

            AppendFolderPath(message, item);

            AppendStatus(message, task, taskStatus);

            message.AppendLine("<br />");

            this.AppendPublishingInfoIfPublished(message, item);

            message.AppendLine("</div>");

            string subject = GetSubjectLine(task, taskStatus);

            // A null attachment, which comes back when the log could not be read, turns into an
            // empty list, so the email is still sent without the log.
            IReadOnlyList<IFile> emailAttachments = CreateLogFileAttachment(task).ToEnumerableOrEmpty().ToList();

            return new ContentBasedEmailInfo(
                to: item.EmailTo.Select(this.GetUserEmail),
                subject: subject,
                messageHtml: message.ToString(),
                from: this.publicationRuleFromAddress,
                attachments: emailAttachments,
                images: null,
                cc: new List<string> { this.publicationRuleFromAddress });
        }

        private string GetUserEmail(User user) => this.userEmailProvider.GetUserEmail(user);

        /// <summary>
        /// The subject has the form "SourceName (Trigger) - status": a source "Sales" with trigger
        /// "Nightly" that failed gives "Sales (Nightly) - " followed by ProcessText.Failed. Any
        /// other status leaves nothing after the dash.
        /// </summary>
        private static string GetSubjectLine(ModelProcessTask task, TaskStatus taskStatus)
        {
            string taskStatusString;

            switch( taskStatus )
            {
                case TaskStatus.Succeeded:
                    taskStatusString = ProcessText.Succeeded;
                    break;

                case TaskStatus.Failed:
                    taskStatusString = ProcessText.Failed;
                    break;

                case TaskStatus.Cancelled:
                    taskStatusString = ProcessText.Cancelled;
                    break;

                default:
                    taskStatusString = string.Empty;
                    break;
            }

            string subject = task.SourceName + " (" + task.Trigger + ") - " + taskStatusString;

            return subject;
        }

        private void AppendModelHeader(StringBuilder message, ModelProcessWorkItem item, ModelProcessTask task)
        {
            // The link points to the model's portal URL. The model name and trigger are passed
            // through ToHtml before insertion; the URL is not.
            string url = this.resourceUrlResolver.Portal(item.ModelId);
            string modelName = task.SourceName;
            string modelTrigger = task.Trigger;

            message.AppendLine("<a href=\"" + url + "\">" + modelName.ToHtml() + "</a>&nbsp;(" + modelTrigger.ToHtml() + ")");
        }

        private void AppendFolderPath(StringBuilder message, ModelProcessWorkItem item)
        {
            // Folder path of the model resource, shown in grey under the header.
            string folderName = this.folderPathProvider.GetResourceFolderPath(item.ModelId);

            message.AppendLine("<div style=\"color: #7b7b7b\">" + folderName.ToHtml() + "</div>");
        }

        private void AppendStatus(StringBuilder message, ModelProcessTask task, TaskStatus taskStatus)
        {
            // Duration is formatted for every status. Colour and text are set only for the three
            // final statuses; any other status leaves both empty.
            string duration = this.timeFormatter.GetShortFormattedTime(this.GetTaskDuration(task));
            string statusColor = string.Empty;
            string status = string.Empty;
            string failureReasons = string.Empty;

            switch( taskStatus )
            {
                case TaskStatus.Succeeded:
                    statusColor = "background-color: rgb(84, 130, 53)";
                    status = ProcessText.SucceededMessage.FormatWith(duration);
                    break;

                case TaskStatus.Failed:
                    statusColor = "background-color: rgb(192, 0, 0)";
                    status = ProcessText.FailedMessage.FormatWith(duration);
                    // Failure reasons are gathered only for failed tasks. They are already HTML
                    // links, so they are not passed through ToHtml again as the status text is.
                    failureReasons = GetFailureReasons(task);
                    break;

                case TaskStatus.Cancelled:
                    statusColor = "background-color: rgb(149, 156, 161)";
                    status = ProcessText.CancelledMessage.FormatWith(duration);
                    break;
            }

            message.AppendLine("<div>");
            message.AppendLine("<span style=\"" + statusColor + "\">&nbsp;</span>");
            message.AppendLine("<span>" + GetStatusLine(status.ToHtml(), failureReasons) + "</span>");
            message.AppendLine("</div>");
        }

        /// <summary>
        /// With reasons present the result is "summary - reasonA, reasonB."; with an empty reason
        /// string, only the summary is returned.
        /// </summary>
        static string GetStatusLine(string statusSummary, string failureReasons)
        {
            return failureReasons.IsNotEmpty()
                       ? statusSummary + " - " + failureReasons + "."
                       : statusSummary;
        }

        /// <summary>
        /// Failure contexts the provider cannot map to a reason come back null and are dropped.
        /// Each remaining reason becomes a link to the help page for its HelpCode, with its message
        /// in the current culture set, and the links are joined with ", ".
        /// </summary>
        private string GetFailureReasons(ITask task)
        {
            return task.FailureReasons.Select(context => this.failureReasonProvider.GetFailureReason(context))
                .NotNull()
                .Select(reason => "<a href=\"" + HelpUrlGenerator.ForError(reason.HelpCode) + "\">" + reason.GetMessage(GarmeFen.Core.Cultures.CurrentCultures.CultureSet).ToHtml() + "</a>")
                .Join(", ");
        }

        private TimeSpan GetTaskDuration(ITask task)
        {
            // A task that never started reports zero duration.
            if( !task.StartTime.HasValue )
                return TimeSpan.Zero;

            // A task with no end time is treated as still running, so its duration is measured up
            // to the clock's current UTC time.
            DateTime end = task.EndTime ?? this.clock.UtcNow;
            // just above checks for null
            return end - task.StartTime.Value;
        }

        private void AppendPublishingInfoIfPublished(StringBuilder message, ModelProcessWorkItem item)
        {
            // Publishing details are appended only if the resource properties exist and a
            // published model resource is found for them; if either is missing, nothing is added.
            this.insecureResourceService.GetResourceProperties(item.ModelId)
                .Maybe()
                .SelectMaybe(resourceProperties => this.findPublishedModelResource.GetPublishedModelResource(resourceProperties))
                .Do(p => AppendPublishingInfoToMessage(message, p));
        }

        private static void AppendPublishingInfoToMessage(StringBuilder message, IPublishedModelResource publishedModel)
        {
            string publishedBy = publishedModel.CreatedBy.FullName;
            // "u" is the universal sortable pattern, for example "2020-01-31 14:05:00Z".
            string publishedDate = publishedModel.SourceModified.ToString("u");

            message.AppendLine(ModelText.LastPublished.FormatWith(publishedDate).ToHtml());
            message.AppendLine("<br />");
            message.AppendLine(ModelText.LastPublishedBy.FormatWith(publishedBy).ToHtml());
        }

        private IFile CreateLogFileAttachment(ITask task)
        {
            // A null log text means reading failed, so the caller gets no attachment instead of an
            // error.
            string logText = this.ReadLogText(task);

            if( logText == null )
                return null;

            string fileName = this.logFileNameBuilder.Build(task);

            return new TextFile(logText, fileName);
        }

        private string ReadLogText(ITask task)
        {
            try
            {
                // All log messages for the task are joined into one text, one message per line.
                string logMessages = this.messageProvider.RetrieveLogMessagesForTask(task.Id).Join(Environment.NewLine);
                return this.isInCloud.Value ? LimitLogFileForSendGrid(logMessages) : logMessages;
            }
            catch( Exception ex ) when( !ex.AlwaysThrow() ) { }


            return null;
        }

        private static string LimitLogFileForSendGrid(string logMessages)
        {
            // Base64 turns every 3 bytes into 4, so the raw log may use three quarters of the
            // budget: 26,214,400 * 3 / 4 = 19,660,800 bytes, well within int range.
            int logFileMaxByteLength = SendGridLogFileMaxBytes * 3 / 4; // to account for base64encoding expanding 3 bytes into 4
            return TextFileSizeLimiter.LimitByteLength(logMessages, logFileMaxByteLength);
        }

        /// <summary>
        /// Delivery is handed to the background runner as a DistributeEmailAction, so the email is
        /// sent outside this call.
        /// </summary>
        private void SendEmail(ContentBasedEmailInfo email) => this.runner.Run<GarmeFen.Core.Email.DistributeEmailAction, EmailInfo>(email, true);

        /// <summary>
        /// In-memory attachment holding the log as UTF-8 bytes with a text/plain MIME type.
        /// </summary>
        private class TextFile : IFile
        {
            internal TextFile(string content, string fileName)
            {
                this.Data = System.Text.Encoding.UTF8.GetBytes(content);
                this.FileName = fileName;
            }

            public byte[] Data { get; private set; }
            public string FileName { get; private set; }
            public string MimeType => "text/plain";
        }
    }
}
