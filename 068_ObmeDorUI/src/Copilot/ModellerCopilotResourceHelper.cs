/*
 * Finds the ModelResource that a copilot request refers to, or reports whether any model-related
 * view is open. A model is resolved from an open view state key first and from a resource ID
 * second. When the view shows a pipeline, role or data source, the helper searches that resource's
 * ancestor properties for a model reference and loads it for the current user.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Security;
using ObmeDor.Core.Source;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.Repository;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using ResourceHelper = ObmeDor.UI.Helper.ResourceHelper;
using Pelvazo.Threading;
using Pelvazo.Web.Core.Copilot;
using Pelvazo.Web.Core.Resources;

namespace ObmeDor.UI.Copilot
{
    /// <summary>
    /// Resolves model resources from copilot context or resource ID.
    /// Walks the parent chain from any ModelSubResourceBase.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ModellerCopilotResourceHelper) })]
    public class ModellerCopilotResourceHelper
    {
        private readonly ISecureResourceService resourceService;
        private readonly ICopilotAccessLevels copilotAccess;

        public ModellerCopilotResourceHelper(
            ISecureResourceService resourceService,
            ICopilotAccessLevels copilotAccess)
        {
            this.resourceService = resourceService;
            this.copilotAccess = copilotAccess;
        }

        // Static so it can be passed directly as a ShouldInclude delegate. It returns false when
        // Views is empty and performs no access check.
        public static bool HasOpenModel(CopilotContext context)
        {
            return context.Views
                .OfType<IResourceViewState>()
                .Any(vs => vs.Resource is ModelResource
                        or PipelineResource
                        or ModelRoleResource
                        or DataSourceResource);
        }

        // Checks the view state key before the resource ID, the reverse of the order used for
        // roles in ModelRoleCopilotTools.
        public ModelResource ResolveModelResource(
            CopilotContext context,
            ModelIdentifier identifier)
        {
            // Try view state key first
            if (identifier?.ViewStateKey != null)
            {
                // An unknown key leaves resource null, which falls to the default arm and throws.
                var viewState = context.GetViewState(identifier.ViewStateKey) as IResourceViewState;
                var resource = viewState?.Resource;
                // The three sub-resource types are mapped to their parent model, so an open
                // pipeline, role or data source view is enough to reach the model.
                return resource switch
                {
                    ModelResource model => model,
                    PipelineResource pipeline => ResolveModelFromChild(pipeline, context),
                    ModelRoleResource role => ResolveModelFromChild(role, context),
                    DataSourceResource source => ResolveModelFromChild(source, context),
                    _ => throw new InvalidToolUsageException(
                        "Specified view state is not associated with a model.")
                };
            }

            // Fall back to resource ID
            if (identifier?.ModelResourceId is { } resourceId)
            {
                // As with roles, only the by-ID path requires CanAccessData.
                if (!copilotAccess.CanAccessData)
                    throw new InvalidToolUsageException(
                        "Current license plan only allows working with currently opened reports.");

                var resource = resourceService.GetResourceForRead(resourceId, context.User);
                return resource switch
                {
                    ModelResource model => model,
                    null => throw new InvalidToolUsageException(
                        "Specified resource does not exist or user doesn't have access."),
                    _ => throw new InvalidToolUsageException(
                        "Specified resource is not a model.")
                };
            }

            throw new InvalidToolUsageException(
                "No model specified. Please provide either a view state key or a resource ID.");
        }

        /// <summary>
        /// Generic — any ModelSubResourceBase subclass looks up its model among its ancestors.
        /// </summary>
        public ModelResource ResolveModelFromChild<T>(
            ModelSubResourceBase<T> child,
            CopilotContext context)
        {
            // Each ancestor model reference is loaded through the secure service for the current
            // user. A load that is not a ModelResource becomes null through the `as` cast. When
            // OrNull produces null, InvalidToolUsageException is thrown.
            return ResourceHelper
                .FindResourcePropertiesInAncestors<ModelResource>(child.Properties)
                .Select(mp => resourceService.GetResourceForRead(mp.Id, context.User) as ModelResource)
                .OrNull()
                ?? throw new InvalidToolUsageException(
                    "Could not resolve parent model for the specified pipeline.");
        }
    }
}
