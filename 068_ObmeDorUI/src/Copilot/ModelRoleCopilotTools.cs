/*
 * Exposes two copilot tools for model roles: one reads a role's full configuration and one edits
 * it with JSON Patch operations. Both resolve a ModelRoleResource from the CopilotContext, either
 * through an open view state or, for reads only, a resource ID. Reading and patching share
 * ModelRoleSerializer, which converts the resource to a CModelRole and back. A patch is applied to
 * that CModelRole snapshot, and the result is written back onto the live resource. The resource is
 * then marked unsaved and a change event is sent to the session.
 */
using System.ComponentModel;
using Autofac.AttributeExtensions;
using ObmeDor.UI.Copilot.PipelineSummary;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.Repository;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Copilot.JsonPatching;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.ClientMessaging;
using GarmeFen.Portal.Helpers;
using Pelvazo.Web.Core.Copilot;
using Pelvazo.Web.Core.Resources;

namespace ObmeDor.UI.Copilot
{
    /// <summary>
    /// Registered as one shared instance exposed as ICopilotToolSource, so nothing per call is
    /// stored in fields; each call's state arrives through CopilotContext and the tool arguments.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ICopilotToolSource) })]
    public class ModelRoleCopilotTools : ICopilotToolSource
    {
        private readonly ISecureResourceService resourceService;
        private readonly ModelRoleSerializer modelRoleSerializer;
        private readonly CopilotModelPatcher copilotModelPatcher;
        private readonly ISessionMessageSender sessionMessageSender;
        // Gates the tools at two points: CanDesign for listing and running the patch tool, and
        // CanAccessData for loading a role by resource ID.
        private readonly ICopilotAccessLevels copilotAccess;
        // Used, together with resourceRepository, only to build the serialization context that
        // PatchModelRole passes to ApplyCopilotModelRole.
        private readonly IInsecureResourceService insecureResourceService;
        private readonly IResourceRepository resourceRepository;

        public ModelRoleCopilotTools(
            ISecureResourceService resourceService,
            ModelRoleSerializer modelRoleSerializer,
            CopilotModelPatcher copilotModelPatcher,
            ISessionMessageSender sessionMessageSender,
            ICopilotAccessLevels copilotAccess,
            IInsecureResourceService insecureResourceService,
            IResourceRepository resourceRepository)
        {
            this.resourceService = resourceService;
            this.modelRoleSerializer = modelRoleSerializer;
            this.copilotModelPatcher = copilotModelPatcher;
            this.sessionMessageSender = sessionMessageSender;
            this.copilotAccess = copilotAccess;
            this.insecureResourceService = insecureResourceService;
            this.resourceRepository = resourceRepository;
        }

        // Each read builds fresh CopilotTool instances, because both tool properties are
        // expression-bodied and construct a new object every time.
        public CopilotTool[] Tools =>
        [
            GetModelRoleDetailsTool,
            PatchModelRoleTool,
        ];

        // Has the same shape as HasOpenModel so it can serve as a ShouldInclude delegate; the
        // patch tool is offered only when a model-related view is open and the user may design.
        private bool CanDesignOpenModel(CopilotContext context) =>
            ModellerCopilotResourceHelper.HasOpenModel(context) && copilotAccess.CanDesign;

        // ── Get tools ──────────────────────────────────────────────────────

        private CopilotTool GetModelRoleDetailsTool => new(GetModelRoleDetails)
        {
            Caption = (_, _) => ModellerCopilotToolsText.GetModelRoleDetails,
            ShouldInclude = ModellerCopilotResourceHelper.HasOpenModel,
            Description = """
                Gets the full details of a model role, including members, permissions, and dimension security.
                """,
        };

        // ── Patch tools ────────────────────────────────────────────────────

        private CopilotTool PatchModelRoleTool => new(PatchModelRole)
        {
            Caption = (_, _) => ModellerCopilotToolsText.Tool_PatchModelRole,
            Category = ToolCategory.Change,
            ShouldInclude = CanDesignOpenModel,
            ApprovalRequestMessage = (_, _) => ModellerCopilotToolsText.Tool_PatchModelRole,
            Description = """
                Always explain what you are about to change before using the PatchModelRole tool,
                in terms of the result the user will see, not in terms of the change to the document structure.
                """,
        };

        // ── Implementations ────────────────────────────────────────────────

        private CModelRole GetModelRoleDetails(
            CopilotContext context,
            RoleIdentifier role)
        {
            // ResolveRoleResource either returns a role or throws InvalidToolUsageException, so
            // the serializer never receives null.
            var resource = ResolveRoleResource(context, role);
            return modelRoleSerializer.ToCopilotModelRole(resource);
        }

        private string PatchModelRole(
            CopilotContext context,
            string viewStateKey,
            [Description(
                """
                RFC 6902 JSON Patch operations to apply to the current model role configuration. Use GetModelRoleDetails to get the current state and build patches from it.
                It is safe to omit irrelevant properties when creating new objects - the deserializer will replace with the defaults.
                It is not necessary to replace properties with their previous values.
                """)]
            [SchemaReference(typeof(CModelRole))]
            JsonPatchOperation[] patch)
        {
            // Checks design permission again when the tool runs, not only through ShouldInclude,
            // so a call made without that filter is still refused.
            if (!copilotAccess.CanDesign)
                throw new InvalidToolUsageException(
                    "Data access is not allowed. Access can be granted from inside the Data Hub interface.");

            // Patching accepts only a view state key, so only a role that is open in a view can be
            // changed. A missing view state and a non-role resource both end in the same message.
            var viewState = context.GetViewState(viewStateKey) as IResourceViewState
                ?? throw new InvalidToolUsageException(
                    "Specified view state does not belong to a role.");
            var resource = viewState.Resource as ModelRoleResource
                ?? throw new InvalidToolUsageException(
                    "Specified view state does not belong to a role.");

            // Patches are applied to the serialized CModelRole, not to the resource, so patch
            // paths follow the CModelRole schema named by SchemaReference. GetModelRoleDetails
            // returns that same shape.
            var current = modelRoleSerializer.ToCopilotModelRole(resource);
            var updated = copilotModelPatcher.ApplyPatch(current, patch);

            // A repository context is built for each call, scoped to this role, with a
            // ModelResourceProvider wrapping the resource; the serializer uses it while mapping
            // the patched CModelRole back.
            var serializationContext = new RepositoryFactory(
                    resourceRepository,
                    new ModelResourceProvider(resource, insecureResourceService),
                    insecureResourceService)
                .CreateForResource(resource);

            modelRoleSerializer.ApplyCopilotModelRole(resource, updated, serializationContext);
            // The change lives only on the in-memory resource; this method saves nothing to the
            // repository and only flags the resource as unsaved.
            resource.MarkAsUnsaved();

            // The event is sent only after the update succeeded, because any earlier failure
            // throws; "OK" is returned on that same path.
            sessionMessageSender.SendEvent(new ResourceChangedByAIEvent(resource.Id));
            return "OK";
        }

        // ── Helpers ────────────────────────────────────────────────────────

        private ModelRoleResource ResolveRoleResource(
            CopilotContext context,
            RoleIdentifier identifier)
        {
            // A resource ID takes precedence over a view state key when both are given. A null
            // identifier skips both branches and reaches the final throw.
            if (identifier?.RoleResourceId is { } resourceId)
            {
                // The license check applies only to loading by ID; roles reached through an open
                // view state are not gated by CanAccessData.
                if (!copilotAccess.CanAccessData)
                    throw new InvalidToolUsageException(
                        "Current license plan only allows working with currently opened reports.");

                var resource = resourceService.GetResourceForRead(resourceId, context.User);
                // Separates a null lookup result from a resource of another type, giving each its
                // own message.
                return resource switch
                {
                    ModelRoleResource role => role,
                    null => throw new InvalidToolUsageException(
                        "Specified resource does not exist or user doesn't have access."),
                    _ => throw new InvalidToolUsageException(
                        "Specified resource is not a role.")
                };
            }

            if (identifier?.ViewStateKey is { } viewStateKey)
            {
                // Both `as` casts yield null for an unknown key or a non-role resource, so both
                // cases produce the same error.
                var viewState = context.GetViewState(viewStateKey) as IResourceViewState;
                return viewState?.Resource as ModelRoleResource
                    ?? throw new InvalidToolUsageException(
                        "Specified view state is not associated with a role.");
            }

            throw new InvalidToolUsageException(
                "No resource specified. Please provide either a view state key or a resource ID.");
        }
    }
}
