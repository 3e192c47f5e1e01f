/*
 * Sets up an offline generation environment around each queued publication. The processor asks the
 * context provider for a context built from the item's config, runs the inner processor inside it,
 * and disposes it afterwards. Building the context swaps in a run-as user and an executed-for
 * value on static overrides, sets the offline-generation flag and creates a fake organization HTTP
 * context. Disposal puts the saved overrides back, clears the flag and disposes the HTTP context.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using GarmeFen.Core.BackgroundTasks.Queue;
using GarmeFen.Resources.PublicationRules;

namespace GarmeFen.Portal.Helpers.PublicationRules
{
    [SingleInstance(As = [typeof(IAttachmentGenerationContextProvider)])]
    internal class AttachmentGenerationContextProvider : IAttachmentGenerationContextProvider
    {
        private readonly Core.Persistence.IPersistenceManager _persistenceManager;

        public AttachmentGenerationContextProvider(Core.Persistence.IPersistenceManager persistenceManager)
        {
            _persistenceManager = persistenceManager;
        }

        public AttachmentGenerationContext GetContext(AttachmentGenerationContextConfig config)
        {
            // Config fields map by position: ResourceSecurity becomes the user of the fake HTTP
            // context, CubeSecurity the run-as override and RecipientCaption the executed-for
            // override, while the organization is loaded by its id.
            return AttachmentGenerationContext.BuildContext(
                config.Cultures,
                config.ResourceSecurity,
                config.CubeSecurity,
                config.RecipientCaption,
                _persistenceManager.GetOrganization(config.OrganizationId));
        }
    }

    public class AttachmentGenerationContext : IDisposable
    {
        private readonly Core.Security.User _previousRunAsUser;
        private readonly string _previousExecutedFor;
        private readonly Core.Http.FakeOrgHttpContext _httpContext;

        private AttachmentGenerationContext(
            Core.Http.FakeOrgHttpContext httpContext,
            Core.Security.User previousRunAsUser,
            string previousExecutedFor)
        {
            _httpContext = httpContext;
            _previousRunAsUser = previousRunAsUser;
            _previousExecutedFor = previousExecutedFor;
        }

        public static AttachmentGenerationContext BuildContext(
            Core.Cultures.CultureSet cultureProvider,
            Core.Security.User securityUser,
            Core.Security.User runAsUser,
            string executedFor,
            Core.Security.Organization organization)
        {
            // The current overrides are captured before being replaced so that Dispose can restore
            // them. With nested contexts, restoring works only if they are disposed in reverse
            // order of creation.
            var priorRunAsUser = Core.Security.SecurityContextHelper.RunQueryAsUserOverride;
            var priorExecutedFor = Controls.UserControls.ResourceControls.RichTextObjects.RichTextEvaluator.ExecutedForOverride;

            Core.Security.SecurityContextHelper.RunQueryAsUserOverride = runAsUser;
            Controls.UserControls.ResourceControls.RichTextObjects.RichTextEvaluator.ExecutedForOverride = executedFor;

            var context = new Core.Http.FakeOrgHttpContext(securityUser, organization, cultureProvider);
            Core.Security.SecurityContextHelper.GenerateForOfflineUser = true;

            return new AttachmentGenerationContext(context, priorRunAsUser, priorExecutedFor);
        }

        public void Dispose()
        {
            Core.Security.SecurityContextHelper.RunQueryAsUserOverride = _previousRunAsUser;
            Controls.UserControls.ResourceControls.RichTextObjects.RichTextEvaluator.ExecutedForOverride = _previousExecutedFor;
            // Unlike the two overrides, the offline flag is not saved beforehand; it is simply set
            // to false.
            Core.Security.SecurityContextHelper.GenerateForOfflineUser = false;
            _httpContext.Dispose();
        }
    }

    internal class PublicationContextProcessor<T> : IWorkItemProcessor<T> where T : IQueuedPublication
    {
        private readonly IWorkItemProcessor<T> _innerProcessor;
        private readonly IAttachmentGenerationContextProvider _contextProvider;

        public PublicationContextProcessor(IWorkItemProcessor<T> innerProcessor, IAttachmentGenerationContextProvider contextProvider)
        {
            _innerProcessor = innerProcessor;
            _contextProvider = contextProvider;
        }

        public async Task Process(T item, CancellationToken cancellationToken)
        {
            // The context stays active across the await, so the static overrides apply to the
            // entire inner processing and are undone even if it throws.
            using (_contextProvider.GetContext(item.BuildContextConfig()))
            {
                await _innerProcessor.Process(item, cancellationToken);
            }
        }
    }
}
