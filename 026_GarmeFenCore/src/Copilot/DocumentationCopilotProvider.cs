/*
 * Provides the Documentation-mode Copilot. It builds the system prompt from the current user, the
 * localized type name of the active resource and the product's marketing version, and it offers
 * one documentation tool source. The class is registered as a single instance behind
 * ICopilotProvider.
 */
using System;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Copilot
{
    [SingleInstance(As = [typeof(ICopilotProvider)])]
    public class DocumentationCopilotProvider : ICopilotProvider
    {
        private readonly DocumentationCopilotTools _documentationTools;
        private readonly DocumentationAgentPrompt _documentationAgentPrompt;
        private readonly IResourceTypeInfoManager _resourceTypeInfoManager;
        private readonly IUserResourceService _userResourceService;
        private readonly IProductInformation _productInformation;

        public DocumentationCopilotProvider(DocumentationCopilotTools documentationTools,
            DocumentationAgentPrompt documentationAgentPrompt,
            IResourceTypeInfoManager resourceTypeInfoManager,
            IUserResourceService userResourceService,
            IProductInformation productInformation)
        {
            _documentationTools = documentationTools;
            _documentationAgentPrompt = documentationAgentPrompt;
            _resourceTypeInfoManager = resourceTypeInfoManager;
            _userResourceService = userResourceService;
            _productInformation = productInformation;
        }

        public CopilotMode Mode => CopilotMode.Documentation;

        public AgentSystemPrompts GetPrompts(Security.User user, Guid? activeResourceId)
        {
            // The second prompt passed to AgentSystemPrompts is an empty string. The resource type
            // name can be null, as GetResourceTypeName shows.
            return new AgentSystemPrompts(_documentationAgentPrompt.Prompt(user.UserId, user.Name, GetResourceTypeName(activeResourceId),  _productInformation.MarketingVersion), string.Empty);
        }

        /// <summary>
        /// Returns null when no resource id is given or when the user resource service returns no
        /// properties for it. Otherwise the type info manager maps the resource's type to its
        /// localized name.
        /// </summary>
        private string GetResourceTypeName(Guid? resourceId)
        {
            if(resourceId == null)
            {
                return null;
            }

            var resource = _userResourceService.GetResourceProperties(resourceId.Value);

            if (resource == null)
            {
                return null;
            }

            return _resourceTypeInfoManager.GetTypeInfo(resource?.ResourceType).LocalizedName;
        }

        public IToolSource[] GetTools(Guid? resourceId)
        {
            // The resource id is not used here, so each call returns a one-element array with the
            // same tool source.
            return [_documentationTools];
        }
    }
}
