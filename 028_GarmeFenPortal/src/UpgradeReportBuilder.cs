/*
 * Builds a rich-text report resource that lists, for each resource, the upgrade log messages
 * recorded for its current schema version. The input is either raw XML content with properties or
 * already loaded resources. Both BuildReport overloads turn their input into ResourceUpgradeInfo
 * records. CreateReportResource then builds a view model and renders it through a Razor view into
 * the rich-text object's HTML. Resources without messages are dropped, and if none remain no
 * report is produced; the header also shows the product version change and a release notes link.
 */
using Autofac.AttributeExtensions;

using System.Xml.Linq;

using Pelvazo.Collections;
using GarmeFen.Core;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Models;
using GarmeFen.Resources.RichTextObjects;

using Pelvazo.Text;
using Pelvazo.Time.Formatting;
using Pelvazo.Utilities;

namespace GarmeFen.Portal;

/// <summary>
/// A single shared instance serves every caller, so the class keeps only read-only injected
/// dependencies and no per-report state.
/// </summary>
[SingleInstance(As = [typeof(IUpgradeReportBuilder)])]
public class UpgradeReportBuilder : IUpgradeReportBuilder
{
	private readonly IResourceSchemaVersions _resourceSchemaVersions;
	private readonly IRazorViewRenderer _viewRenderer;
	private readonly MarketingVersion _marketingVersion;
	private readonly DatabaseProductVersion _databaseProductVersion;
	private readonly DegreeOfParallelismSetting _degreeOfParallelismSetting;

	public UpgradeReportBuilder(
		IResourceSchemaVersions resourceSchemaVersions,
		IRazorViewRenderer viewRenderer,
		MarketingVersion marketingVersion,
		DatabaseProductVersion databaseProductVersion,
		DegreeOfParallelismSetting degreeOfParallelismSetting)
	{
		_resourceSchemaVersions = resourceSchemaVersions;
		_viewRenderer = viewRenderer;
		_marketingVersion = marketingVersion;
		_databaseProductVersion = databaseProductVersion;
		_degreeOfParallelismSetting = degreeOfParallelismSetting;
	}

	public Resource? BuildReport(IEnumerable<(XElement content, ResourceProperties properties)> resources, string organizationName, IBrandingParameters brandingParameters)
	{
		// The returned sequence is lazy, so the logs are actually read when ResourceViewModels
		// materializes it inside CreateReportResource.
		var resourceUpgradeInfo = ResourceUpgradeInformation(resources);
		return CreateReportResource(resourceUpgradeInfo, organizationName, brandingParameters);
	}

	public Resource? BuildReport(IEnumerable<Resource> resources, string importName, IBrandingParameters brandingParameters)
	{
		var resourceUpgradeInfo = ResourceUpgradeInformation(resources);
		return CreateReportResource(resourceUpgradeInfo, importName, brandingParameters);
	}

	private Resource? CreateReportResource(IEnumerable<ResourceUpgradeInfo> resourceUpgradeInfo, string collectionName, IBrandingParameters brandingParameters)
	{
		// The title is the localized caption for the collection plus the local time with offset,
		// formatted in invariant culture so it does not vary with the user's culture.
		var richTextObject = new RichTextObject { Name = new(String.Format(CoreResourceText.UpgradeReport,collectionName) + " " + DateTime.Now.ToString(DateTimeFormattingExtensions.ShortInvariantDateTimePatternWithOffset, System.Globalization.CultureInfo.InvariantCulture))};
		var viewModel = ViewModel(resourceUpgradeInfo, richTextObject, collectionName, brandingParameters);

		// Returns null when no resource has messages, so callers never receive an empty report.
		if (viewModel.Resources.None())
			return null;

		// HTML is assigned only after the object exists, because the resource links in the view
		// model were built against this same object.
		var html = _viewRenderer.Render(viewModel, "~/Views/Startup/UpgradeReport.cshtml");
		richTextObject.ContentHtml = html;
		return richTextObject;
	}

	private IEnumerable<ResourceUpgradeInfo> ResourceUpgradeInformation(IEnumerable<(XElement content, ResourceProperties properties)> resources)
	{
		// Log extraction runs in parallel with the configured degree and does not keep input
		// order, which is harmless because ResourceViewModels sorts the results.
		return resources
			.AsParallel()
			.WithDegreeOfParallelism(_degreeOfParallelismSetting)
			.Select(r => new ResourceUpgradeInfo(
				r.properties.Id,
				r.properties.FolderPath,
				r.properties.Name.Value,
				XmlUpgradeLog.GetLogMessagesForCurrentVersionFromResource(r.content, _resourceSchemaVersions)));
	}
	private IEnumerable<ResourceUpgradeInfo> ResourceUpgradeInformation(IEnumerable<Resource> resources)
	{
		return resources.Select(r =>
		{
			var resourceId = r.Properties.Id;
			var resourceName = r.Properties.Name.Value;

			return new ResourceUpgradeInfo(
				resourceId,
				r.Properties.FolderPath,
				resourceName,
				r.UpgradeLogs?.Get(_resourceSchemaVersions.Current[r.Properties.ResourceType].ToString())
				?? []);
		});
	}

	private UpgradeReportViewModel ViewModel(
		IEnumerable<ResourceUpgradeInfo> resourceUpgradeInfo,
		RichTextObject richTextObject,
		string collectionName,
		IBrandingParameters brandingParameters)
	{
		var releaseNotesVersionName = ReleaseNotesVersionName(new Version(ProductInformation.Current.MarketingVersion));

		return new UpgradeReportViewModel
		{
			CollectionName = collectionName,
			ApplicationName = brandingParameters.ApplicationName,
			ProductVersionUpgradeInfo = GetProductVersionUpgradeInfo(),
			ReleaseNotesUrl = ReleaseNotesUrl(releaseNotesVersionName),
			ReleaseNotesVersionName = releaseNotesVersionName,
			Resources = ResourceViewModels(resourceUpgradeInfo, richTextObject),
		};
	}

	private string GetProductVersionUpgradeInfo()
	{
		// For example, a database at "5.1 (100)" and a running build "5.2 (120)" produce "5.1
		// (100) ⇒ 5.2 (120)".
		var databaseProductInformationString = $"{_marketingVersion} ({_databaseProductVersion})";
		var productVersionUpgradeInfoString = $"{ProductInformation.Current.MarketingVersion} ({ProductInformation.Current.BuildVersionNumber})";

		// When the database build already equals the running build, only the current version is
		// shown.
		return _databaseProductVersion == ProductInformation.Current.BuildVersionNumber.ToString()
			? productVersionUpgradeInfoString
			: databaseProductInformationString + " ⇒ " + productVersionUpgradeInfoString;
	}

	private static List<ResourceUpgradeViewModel> ResourceViewModels(IEnumerable<ResourceUpgradeInfo> resourceUpgradeInfo, RichTextObject richTextObject)
	{
		// Only resources with messages are kept, sorted by name and then folder, so resources with
		// the same name keep a stable order.
		return resourceUpgradeInfo
			.Where(r => r.Messages.Any())
			.OrderBy(i => i.ResourceName)
			.ThenBy(i => i.FolderPath)
			.Select(upgradeInfo => ResourceViewModel(upgradeInfo, richTextObject))
			.ToList();
	}

	private static ResourceUpgradeViewModel ResourceViewModel(ResourceUpgradeInfo upgradeInfo, RichTextObject richTextObject)
	{
		return new ResourceUpgradeViewModel
		{
			ResourceName = upgradeInfo.ResourceName,
			FolderPath = upgradeInfo.FolderPath,
			ResourceLinkHtml = RichTextEvaluatorHelper.CreateLinkHtml(richTextObject, upgradeInfo.ResourceId, ResourceLinkType.OpenResource),
			Messages = upgradeInfo.Messages.Select(MessageViewModel).ToList()
		};
	}

	private static UpgradeMessageViewModel MessageViewModel(UpgradeMessage upgradeMessage)
	{
		return new UpgradeMessageViewModel
		{
			Message = upgradeMessage.Message,
			HelpUrl = GenerateLink(upgradeMessage)
		};
	}
	private record ResourceUpgradeInfo(Guid ResourceId, string FolderPath, string ResourceName, IReadOnlyCollection<UpgradeMessage> Messages);

	private static string? GenerateLink(UpgradeMessage upgradeMessage)
	{
		// A help topic id takes precedence over a knowledge base id; a message with neither gets
		// no link.
		if (upgradeMessage.Id != null)
			return HelpUrlGenerator.Url(upgradeMessage.Id);
		if (upgradeMessage.KbId != null)
			return HelpUrlGenerator.KnowledgeBase(upgradeMessage.KbId);
		return null;
	}

	private static string? ReleaseNotesUrl(string releaseNotesVersionName)
	{
		// Dots become underscores, so a version name of 5.2 gives the id M_ReleaseNotes_5_2.
		string montaVistaReleaseNotesId = "M_ReleaseNotes_" + releaseNotesVersionName.Replace('.', '_');
		return HelpUrlGenerator.Url(montaVistaReleaseNotesId);
	}

	private static string ReleaseNotesVersionName(Version ver)
	{
		var releaseNotesVersionParts = new[] {ver.Major, ver.Minor, ver.MajorRevision, ver.MinorRevision}.AsEnumerable().Reverse().TakeWhile(v => v > 0).Reverse();
		return releaseNotesVersionParts.Join(".");
	}
}
