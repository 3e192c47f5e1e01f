using System;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Resources;
using Pelvazo.Web.Core.Copilot;

namespace GarmeFen.Portal.Copilot
{
    /// <summary>
    /// Reads the resource a tool call names through the secure resource service with the copilot context's user, so that user's read access
    /// decides; a missing resource, or one of another type, is reported to the assistant as not found.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ICopilotResourceResolver) })]
    public class CopilotResourceResolver : ICopilotResourceResolver
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<CopilotResourceResolver>();

        private readonly ISecureResourceService _resourceService;

        public CopilotResourceResolver(ISecureResourceService resourceService)
        {
            _resourceService = resourceService;
        }

        public T Resolve<T>(CopilotContext context, ResourceIdentifier identifier) where T : Resource
        {
            Guid resourceId = identifier?.ResourceId ?? throw new InvalidToolUsageException("No resource id given.");
            return _resourceService.GetResourceForRead(resourceId, context.User) as T
                   ?? throw new InvalidToolUsageException("Resource not found");
        }

        /// <summary>
        /// The resource's name for a tool call's caption; the id when the resource can't be read.
        /// </summary>
        public string ResolveName(CopilotContext context, ResourceIdentifier identifier, string toolName)
        {
            if (identifier?.ResourceId is Guid resourceId && _resourceService.GetResourceProperties(resourceId, context.User) is { } properties)
                return properties.Name.Value;

            Log.Debug("The resource {Identifier} named in a call of {ToolName} has no properties to read", identifier, toolName);
            return identifier?.ToString() ?? string.Empty;
        }
    }
}
