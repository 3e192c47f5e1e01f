/*
 * Exposes reporting operations to a chat assistant as tools: listing resources flagged for it,
 * evaluating a cell-set resource into a formatted result, resolving a resource's portal URL, and
 * rendering a chart as a base64 PNG. Each per-resource tool first loads the resource properties
 * and rejects missing or non-enabled resources with the same "Resource not found" error, so a
 * caller cannot tell the two cases apart. The evaluating and chart tools then load the resource
 * and require it to be a cell set. For the rest of the call they switch the current organization
 * to the resource's own one.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Helpers.Attachments;
using GarmeFen.Presentation.CellSets;
using GarmeFen.Resources.CellSets;
using Pelvazo.Text;
using Pelvazo.Web.Core.Api;

namespace GarmeFen.Portal.Copilot;

/// <summary>
/// Registered as one shared instance under its implemented interfaces, so it must hold no per-call
/// state; the fields are set only in the constructor.
/// </summary>
[SingleInstance(AsImplementedInterfaces = true)]
public class ReportingCopilotTool : IToolSource
{
	private readonly IUserResourceService _resourceService;
	private readonly IPersistenceManager _persistenceManager;
	private readonly IResourceUrlResolver _resourceUrlResolver;
	private readonly ChartImageAttachmentGenerator _chartImageAttachmentGenerator;
	private readonly ICellSetResultBuilder _cellSetResultBuilder;
	private readonly IResourceOrganizationResolver _resourceOrganizationResolver;

	public ReportingCopilotTool(IUserResourceService resourceService, IPersistenceManager persistenceManager, IResourceUrlResolver resourceUrlResolver,
		ChartImageAttachmentGenerator chartImageAttachmentGenerator, ICellSetResultBuilder cellSetResultBuilder, IResourceOrganizationResolver resourceOrganizationResolver)
	{
		_resourceService = resourceService;
		_persistenceManager = persistenceManager;
		_resourceUrlResolver = resourceUrlResolver;
		_chartImageAttachmentGenerator = chartImageAttachmentGenerator;
		_cellSetResultBuilder = cellSetResultBuilder;
		_resourceOrganizationResolver = resourceOrganizationResolver;
	}

	/// <summary>
	/// Searches every organization with the enabled-resource filter and flattens the matches into
	/// one list; with no organizations or no matches the result is empty.
	/// </summary>
	[CopilotTool("Get the list of Copilot-enabled resources. Returns Name, Id, Type, Description, and Url.")]
	public List<CopilotResourceInfo> GetCopilotEnabledResourceList() =>
		_persistenceManager.AllOrganizations
			.SelectMany(o => _resourceService.SearchAllResourceProperties(o.TypedId, new CopilotEnabledResourceFilter()))
			.Select(ToCopilotResourceInfo)
			.ToList();

	private CopilotResourceInfo ToCopilotResourceInfo(ResourceProperties resourceProperties)
	{
		// A Copilot description that is empty or only whitespace falls back to the general
		// description, e.g. a value of "  " yields Description.Value instead.
		var description = resourceProperties.CopilotDescription.Value.IsNotEmptyOrWhiteSpace()
			? resourceProperties.CopilotDescription.Value
			: resourceProperties.Description.Value;

		return new CopilotResourceInfo(
			resourceProperties.Name.Value, resourceProperties.Id, resourceProperties.ResourceType,
			description, _resourceUrlResolver.Portal(resourceProperties.Id)
		);
	}

	/// <summary>
	/// This text is what the assistant reads about the result, so it has to stay consistent with
	/// the options passed to Build below, which use Excel number-format syntax.
	/// </summary>
	[CopilotTool("Get the CellSetResult for a Copilot-enabled resource by resourceId. Each cell has their FormatIndex property and can be mapped against the NumberFormats property in the CellSetResult." +
		"Number format for each cell should be respected when rendering the values." +
		"When no FormatIndex property is present, the default format (first of NumberFormats) should be applied.")]
	public CellSetResult GetCopilotCellSetResult(Guid resourceId)
	{
		var properties = _resourceService.GetResourceProperties(resourceId);
		// A null lookup and a resource with the flag turned off both report "Resource not found",
		// so disabled resources look absent to the assistant.
		if(properties == null || !properties.CopilotEnabled)
			throw new InvalidToolUsageException("Resource not found");
		// Resources that load but are not cell sets are rejected with the same message.
		var cellSetResource = _resourceService.GetResourceForRead(resourceId) as CellSetResource ?? throw new InvalidToolUsageException("Resource not found");
		// The organization override lasts until the method returns, so both evaluation and result
		// building run under the resource's organization.
		using var _ = OverrideResourceOrg(cellSetResource);

		var cellSet = cellSetResource.CreateEvaluator().Evaluate();

		// A null evaluation is treated as an internal failure and throws InvalidOperationException
		// rather than the tool-usage error; slicers are left out and the result is not built for
		// design.
		return cellSet != null
			? _cellSetResultBuilder.Build(cellSet, new CellSetResultOptions { IncludeSlicers = false, NumberFormatting = NumberFormatSyntax.Excel, ForDesign = false }, null)
			: throw new InvalidOperationException("Failed to evaluate resource");
	}

	[CopilotTool("Get the URL to open a Copilot-enabled resource by resourceId.")]
	public string GetCopilotResourceUrl(Guid resourceId)
	{
		// Only the properties are checked here, so any enabled resource gets a URL whatever its
		// type, unlike the two cell-set tools.
		var properties = _resourceService.GetResourceProperties(resourceId);
		if(properties == null || !properties.CopilotEnabled)
			throw new InvalidToolUsageException("Resource not found");

		return _resourceUrlResolver.Portal(resourceId);
	}

	[CopilotTool("Generate base64 encoded PNG image from a chart resource by resourceId. The reference id is returned to be used in chat response markdown.")]
	public ImageToolResult GenerateChartImage(Guid resourceId)
	{
		var properties = _resourceService.GetResourceProperties(resourceId);
		// Short-circuiting means the resource is only loaded once the properties exist and are
		// enabled.
		if(properties == null || !properties.CopilotEnabled || _resourceService.GetResourceForRead(resourceId) is not CellSetResource resource)
			throw new InvalidToolUsageException("Resource not found");
		using var _ = OverrideResourceOrg(resource);

		// The chart flag is read under the organization override, after the type check has already
		// passed.
		if(!resource.DisplayChart)
			throw new InvalidToolUsageException("Resource does not support chart display");

		var image = _chartImageAttachmentGenerator.Create(resource);
		// The reference id is a fresh random Guid on every call and is not tied to the resource;
		// the tool guidelines tell the assistant to put it in the image markdown.
		return new ImageToolResult(Guid.NewGuid(), Convert.ToBase64String(image.Data));
	}

	/// <summary>
	/// Resolves the organization from the resource's own properties and makes it current until the
	/// returned handle is disposed.
	/// </summary>
	private IDisposable OverrideResourceOrg(CellSetResource resource) => Organization.OverrideCurrent(_resourceOrganizationResolver.Organization(resource.Properties));
}
