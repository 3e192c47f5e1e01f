/*
 * Builds the HTML text shown before resources are deleted. CreateConfirmationMessage writes a
 * localized sentence that names up to three resources. It then adds HTML for dependent resources
 * found by a parallel query. Last comes a list of extra messages gathered from every registered
 * IResourceDeleteMessageBuilder. Names, titles and messages are HTML-escaped, while the
 * surrounding markup is written as is. An empty input gives an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using Pelvazo.Web.Core.Localization;
using Pelvazo.Collections;
using Pelvazo.Helpers;
using Pelvazo.Text;

namespace GarmeFen.Portal.Helpers
{
    [InstancePerDependency(As = new[] { typeof(IDeleteResourceMessageFactory) })]
    public partial class DeleteResourceMessageFactory : IDeleteResourceMessageFactory
    {
        private readonly IInsecureResourceService insecureResourceService;
        private readonly ISecurityService securityService;
        private readonly IEnumerable<IResourceDeleteMessageBuilder> resourceDeleteMessageBuilders;
        private readonly OrganizationId organizationId;
        private readonly DegreeOfParallelismSetting degreeOfParallelismSetting;
        // Resources after the first three are only counted in the message, not named.
        private const int NumberOfResourcesDisplayed = 3;
        // GetDependentResources takes one more than this. So up to 11 results come back, and a
        // count of 11 shows the limit was passed.
        private const int NumberOfDependentResourcesDisplayed = 10;

        public DeleteResourceMessageFactory(
            IInsecureResourceService insecureResourceService, 
            ISecurityService securityService, 
            IEnumerable<IResourceDeleteMessageBuilder> resourceDeleteMessageBuilders,
            OrganizationId organizationId,
            DegreeOfParallelismSetting degreeOfParallelismSetting)
        {
            this.insecureResourceService = insecureResourceService;
            this.securityService = securityService;
            this.resourceDeleteMessageBuilders = resourceDeleteMessageBuilders;
            this.organizationId = organizationId;
            this.degreeOfParallelismSetting = degreeOfParallelismSetting;
        }

        public string CreateConfirmationMessage(IReadOnlyList<ResourceProperties> resourcesBeingDeleted)
        {
            var details = new StringBuilder();

            if (resourcesBeingDeleted.Any())
            {
                // The names are joined first and the whole string is escaped once. Example: five
                // resources named A to E give 'A, B, C'.
                var deleteDisplayNames = resourcesBeingDeleted.Select(r => r.Name).Take(NumberOfResourcesDisplayed).Join(", ");
                deleteDisplayNames = JavaScriptHelper.EscapeForHtmlInnerText(deleteDisplayNames);
                
                // Exactly three resources use the plain form. With five, the other format also
                // receives 2 as the number left unnamed.
                if (resourcesBeingDeleted.Count <= NumberOfResourcesDisplayed)
                    details.Append(string.Format(FolderText.Message_ConfirmDeleteSpecificResources, deleteDisplayNames));
                else
                    details.Append(string.Format(FolderText.Message_ConfirmDeleteSpecificResourcesAndMore, deleteDisplayNames, resourcesBeingDeleted.Count - NumberOfResourcesDisplayed));

                var dependentResources = GetDependentResources(resourcesBeingDeleted);

                if (dependentResources.Any())
                {
                    details.Append(GetDependentResourcesHtml(dependentResources));
                }
                
                // Custom messages come last, after the dependents section.
                details.Append(CreateCustomDeleteResourceMessages(resourcesBeingDeleted.ToList()));
            }
            return details.ToString();
        }

        private string CreateCustomDeleteResourceMessages(IReadOnlyList<ResourceProperties> resourcesBeingDeleted)
        {
            // Each builder may return any number of messages. They are kept in builder order, then
            // in each builder's own order.
            var messages = resourceDeleteMessageBuilders.SelectMany(b => b.BuildDeleteResourceMessages(resourcesBeingDeleted)).ToList();

            // With no messages, no breaks and no empty list are added.
            if (messages.None())
                return string.Empty;

            var sb = new StringBuilder();

            sb.Append("<br/>");
            sb.Append("<br/>");

            sb.Append("<ul class='delete-resource-messages'>");

            foreach (DeleteResourceMessage message in messages)
            {
                sb.Append("<li>");

                // Title and message are escaped separately. The span and its class are fixed
                // markup.
                sb.Append("<span class='delete-resource-messages-resource-title'>" + JavaScriptHelper.EscapeForHtmlInnerText(message.Title) + "</span>" +
                          ": " + JavaScriptHelper.EscapeForHtmlInnerText(message.Message));

                sb.Append("</li>");
            }

            sb.Append("</ul>");

            return sb.ToString();
        }

        // Folders are skipped. The dependents of the rest are fetched in parallel and deduplicated
        // by Id. Any dependent that is itself being deleted is removed by Id.
        private IReadOnlyList<ResourceProperties> GetDependentResources(IReadOnlyList<ResourceProperties> resources)
        {
            // The query isn't ordered. When more than 11 dependents exist, which 11 are returned
            // can vary between calls.
            return resources
                .AsParallel()
                .WithDegreeOfParallelism(degreeOfParallelismSetting)
                .Where(rp => rp.ResourceType != "Folder")
                .SelectMany(rp => insecureResourceService.GetDependentResourceProperties(organizationId, rp.Id, false))
                .Distinct(GenericEqualityComparer.PropertyComparer<ResourceProperties, Guid>(rpp => rpp.Id))
                .Except(resources.AsParallel(), GenericEqualityComparer.PropertyComparer<ResourceProperties, Guid>(properties => properties.Id))
                .Take(NumberOfDependentResourcesDisplayed + 1)
                .ToList();
        }
    }
}
