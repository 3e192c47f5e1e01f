/*
 * Two Copilot tools work on data sources: one returns a serialized summary of a data source, the
 * other changes it with JSON Patch operations. Reading can find the data source by resource ID or
 * by view state key, but patching takes only a view state key. A patch passes through the
 * serializer: the resource is turned into a summary, patched, written back, marked unsaved, and
 * then a change event goes to the session. The patch tool is offered only when a model is open and
 * the user has design access.
 */
using Autofac.AttributeExtensions;
using System.ComponentModel;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Copilot.JsonPatching;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.ClientMessaging;
using GarmeFen.Portal.Helpers;
using Pelvazo.Web.Core.Copilot;
using Pelvazo.Web.Core.Resources;

namespace ObmeDor.UI.Copilot
{
    /// <summary>
    /// Consolidated Copilot tool source for working with data sources in the active model.
    /// </summary>
    [SingleInstance(As = [typeof(ICopilotToolSource)])]
    public class DataSourceCopilotTools(
        ISecureResourceService resourceService,
        PipelineSummary.DataSourceSerializer dataSourceSerializer,
        CopilotModelPatcher copilotModelPatcher,
        ISessionMessageSender sessionMessageSender,
        ICopilotAccessLevels copilotAccess)
            : ICopilotToolSource
    {
        private ISecureResourceService resourceService = resourceService;
        private PipelineSummary.DataSourceSerializer dataSourceSerializer = dataSourceSerializer;
        private CopilotModelPatcher copilotModelPatcher = copilotModelPatcher;
        private ISessionMessageSender sessionMessageSender = sessionMessageSender;
        private ICopilotAccessLevels copilotAccess = copilotAccess;

        /// <summary>
        /// Returns all tools described on this interface.
        /// </summary>
        public CopilotTool[] Tools => [
            GetDataSourceDetailsTool,
            PatchDataSourceTool ];

        /// <summary>
        /// Used as the patch tool's ShouldInclude filter, so the tool is offered only when both
        /// conditions hold.
        /// </summary>
        private bool CanDesignOpenModel(CopilotContext context) => ModellerCopilotResourceHelper.HasOpenModel(context) && copilotAccess.CanDesign;

        /// <summary>
        /// Offered whenever a model is open, with no design check; for lookups by resource ID, data
        /// access is checked later in ResolveDataSourceResource.
        /// </summary>
        private CopilotTool GetDataSourceDetailsTool => new CopilotTool(GetDataSourceDetails)
        {
            Caption = (_, _) => ModellerCopilotToolsText.GetDataSourceDetails,
            ShouldInclude = ModellerCopilotResourceHelper.HasOpenModel,
            Description = "Gets the full details of a data source, including connection settings, parameters, and status.",
        };

        /// <summary>
        /// As a Change-category tool with an approval request message, it is separate from the
        /// read-only details tool.
        /// </summary>
        private CopilotTool PatchDataSourceTool => new CopilotTool(PatchDataSource)
        {
            Caption = (_, _) => ModellerCopilotToolsText.Tool_PatchDataSource,
            Category = ToolCategory.Change,
            ShouldInclude = CanDesignOpenModel,
            ApprovalRequestMessage = (_, _) => ModellerCopilotToolsText.Tool_PatchDataSource,
            Description = """
                Always explain what you are about to change before using the PatchDataSource tool,
                in terms of the result the user will see, not in terms of the change to the document structure.
                """,
        };

        /// <summary>
        /// A null identifier reaches ResolveDataSourceResource and ends in its "No resource
        /// specified" error.
        /// </summary>
        private PipelineSummary.CDataSource GetDataSourceDetails(CopilotContext context, DataSourceIdentifier dataSource)
        {
            var resource = ResolveDataSourceResource(context, dataSource);
            return dataSourceSerializer.ToCopilotDataSource(resource);
        }

        private string PatchDataSource(
            CopilotContext context,
            string viewStateKey,
            [Description(
                """
                RFC 6902 JSON Patch operations to apply to the current data source configuration. Use GetDataSourceDetails to get the current state and build patches from it.
                It is safe to omit irrelevant properties when creating new objects - the deserializer will replace with the defaults.
                It is not necessary to replace properties with their previous values.
                """
            )][SchemaReference(typeof(PipelineSummary.CDataSource))]
            JsonPatchOperation[] patch)
        {
            // Design access is checked again when the tool runs, whether or not the ShouldInclude
            // filter was applied.
            if (!copilotAccess.CanDesign)
            {
                throw new InvalidToolUsageException("Data access is not allowed. Access can be granted from inside the Data Hub interface.");
            }

            // A missing view state, one that is not a resource view state, and one holding another
            // kind of resource all give the same error.
            var viewState = (context.GetViewState(viewStateKey) as IResourceViewState)
                ?? throw new InvalidToolUsageException("Specified view state does not belong to a data source.");

            if (viewState.Resource is not DataSourceResource resource)
            {
                throw new InvalidToolUsageException("Specified view state does not belong to a data source.");
            }

            // The patch is applied to a serialized copy. If ApplyPatch throws, nothing has been
            // written to the resource yet, because the write-back comes afterwards.
            var currentSummary = dataSourceSerializer.ToCopilotDataSource(resource);
            var patchedSummary = copilotModelPatcher.ApplyPatch(currentSummary, patch);
            dataSourceSerializer.ApplyCopilotDataSource(resource, patchedSummary);
            // Changes are only marked as unsaved here; nothing in this method persists them.
            resource.MarkAsUnsaved();

            // The event carries the resource Id so the session can tell that this resource was
            // changed by the AI.
            sessionMessageSender.SendEvent(new ResourceChangedByAIEvent(resource.Id));

            return "OK";
        }

        private DataSourceResource ResolveDataSourceResource(CopilotContext context, DataSourceIdentifier? identifier)
        {
            // If both fields are set, the resource ID wins and the view state key is ignored.
            if (identifier?.DataSourceResourceId is { } resourceId)
            {
                // The data access check applies only to lookups by ID; resources already opened in
                // a view state are not gated by it.
                if (!copilotAccess.CanAccessData)
                {
                    throw new InvalidToolUsageException("Current license plan only allows working with currently opened reports.");
                }

                // A null result gives a single error that does not say whether the resource is
                // missing or the user lacks access.
                var resource = resourceService.GetResourceForRead(resourceId, context.User)
                    ?? throw new InvalidToolUsageException("Specified resource does not exist or user doesn't have access.");

                return resource as DataSourceResource
                    ?? throw new InvalidToolUsageException("Specified resource is not a data source.");
            }

            if (identifier?.ViewStateKey is string viewStateKey)
            {
                var viewState = (context.GetViewState(viewStateKey) as IResourceViewState)
                    ?? throw new InvalidToolUsageException("Specified view state is not associated with a data source.");

                return viewState.Resource as DataSourceResource
                    ?? throw new InvalidToolUsageException("Specified view state is not associated with a data source.");
            }

            // Reached when the identifier is null or when neither field is set.
            throw new InvalidToolUsageException("No resource specified. Please provide either a view state key or a resource ID.");
        }
    }
}
