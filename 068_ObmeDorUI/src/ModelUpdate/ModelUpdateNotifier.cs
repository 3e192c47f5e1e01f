/*
 * Emails a model's owners that a newer version is available. The subject and HTML body are chosen
 * by the configured branding template, and the send is queued on a background runner rather than
 * done inline. Recipient addresses come from the user email provider, and the sender is the
 * publication rule from-address setting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using ObmeDor.UI.Resources;
using GarmeFen.Core;
using GarmeFen.Core.Settings.New;
using Pelvazo.Threading;
using ObmeDor.UI.Processing;

namespace ObmeDor.UI.ModelUpdate
{
    public class ModelUpdateNotifier : IModelUpdateNotifier
    {
        public ModelUpdateNotifier(IBackgroundRunner runner, IBrandingParameters brandingParameters, 
            IUserEmailProvider userEmailProvider, PublicationRuleFromAddress fromAddress)
        {
            this.runner = runner;
            this.brandingParameters = brandingParameters;
            this.userEmailProvider = userEmailProvider;
            this.fromAddress = fromAddress;
        }

        public void NotifyOwners(ModelResource model)
        {
            // The subject and body are built while the email info is constructed, so an unknown
            // template throws before anything is queued; the recipient list is a LINQ projection
            // over the owners and is not materialized here.
            var emailInfo = new ContentBasedEmailInfo(
                to: model.ModelOwners.Select(GetUserEmail),
                subject: EmailSubject(),
                messageHtml: EmailHtml(model.Name.DefaultCultureValue),
                from: fromAddress.Value,
                attachments: null,
                images: null);

            // Hands the email info to the background runner as the input for
            // DistributeEmailAction.
            runner.Run<GarmeFen.Core.Email.DistributeEmailAction, EmailInfo>(emailInfo);
        }

        private string GetUserEmail(GarmeFen.Core.Security.User user)
        {
            return userEmailProvider.GetUserEmail(user);
        }

        /// <summary>
        /// Only the two known templates are handled; any other value throws
        /// ArgumentOutOfRangeException, and EmailHtml follows the same rule.
        /// </summary>
        string EmailSubject()
        {
            var template = brandingParameters.EmailTemplate;
            switch (template)
            {
                case EmailTemplate.pelvazo:
                    return PelvazoEmailSubject;
                case EmailTemplate.belmevel:
                    return BelmevelEmailSubject;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        string EmailHtml(string modelName)
        {
            var template = brandingParameters.EmailTemplate;
            switch (template)
            {
                case EmailTemplate.pelvazo:
                    return PelvazoModelUpdateNotificationHtml(modelName);
                case EmailTemplate.belmevel:
                    return BelmevelModelUpdateNotificationHtml(modelName);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        static string PelvazoEmailSubject => $"Pelvazo Data Hub model update";

        /// <summary>
        /// The model name is HTML-encoded before it goes into the body, so characters such as &lt;
        /// or &amp; in a name show as text, not markup; the two template bodies differ only in
        /// their signature line.
        /// </summary>
        static string PelvazoModelUpdateNotificationHtml(string modelName)
        {
            return @"<span style=""font-family: 'Open Sans', 'Segoe UI', Helvetica, Tahoma, sans-serif;color: #3B3B3B"">
A new update for the model " + HttpUtility.HtmlEncode(modelName) + @" is now available.
<br><br>
Regards, <br>
The Pelvazo Data Hub team
</span>";
        }

        static string BelmevelEmailSubject => $"BELMEVEL Data Hub model update";

        static string BelmevelModelUpdateNotificationHtml(string modelName)
        {
            return @"<span style=""font-family: 'Open Sans', 'Segoe UI', Helvetica, Tahoma, sans-serif;color: #3B3B3B"">
A new update for the model " + HttpUtility.HtmlEncode(modelName) + @" is now available.
<br><br>
Regards, <br>
The BELMEVEL Data Hub team
</span>";
        }

        private readonly IBackgroundRunner runner;
        private readonly IBrandingParameters brandingParameters;
        private readonly IUserEmailProvider userEmailProvider;
        readonly PublicationRuleFromAddress fromAddress;
    }
}
