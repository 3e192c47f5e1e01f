/*
 * Builds the branding settings pane. The factory hands its five injected services to a new pane.
 * When the pane creates its control, it saves a fresh BrandingSettingsViewState holding the four
 * current branding images. It then passes that key, the current and default theme colours, the
 * application name and any custom image file names as JSON to an Angular control. Each
 * CreateControlInstance call generates and saves a new view state, so the key inside the
 * parameters and the key given to BrandingSettingsView match.
 */
namespace GarmeFen.Portal.Controls;

using System;
using System.Collections.Generic;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;
using GarmeFen.Portal.Helpers.Branding;
using GarmeFen.Resources.Themes;
using ThemeComponents = GarmeFen.Resources.Themes.ThemeComponents;
using GarmeFen.Portal.ViewStates;

/// <summary>
/// Keeps the services only to pass them on; each CreateBootstrapPane call returns a new pane
/// sharing the same service instances.
/// </summary>
public class BrandingSettingsBootstrapPaneFactory
{
	private readonly IViewStateRepository _viewStateRepository;
	private readonly IThemeManager _themeManager;
	private readonly IBranding _branding;
	private readonly DefaultBranding _defaultBranding;
	private readonly Core.IBrandingParameters _brandingParameters;

	public BrandingSettingsBootstrapPaneFactory(
		IViewStateRepository viewStateRepository,
		IThemeManager themeManager,
		IBranding branding,
		DefaultBranding defaultBranding,
		Core.IBrandingParameters brandingParameters)
	{
		_viewStateRepository = viewStateRepository;
		_themeManager = themeManager;
		_branding = branding;
		_defaultBranding = defaultBranding;
		_brandingParameters = brandingParameters;
	}

	public PortalPane CreateBootstrapPane()
	{
		return new BrandingSettingsBootstrapPane(_viewStateRepository, _themeManager, _branding, _defaultBranding, _brandingParameters);
	}
};

internal class BrandingSettingsBootstrapPane : BaseBootstrapPane
{
	private readonly IViewStateRepository _viewStateRepository;
	private readonly IThemeManager _themeManager;
	private readonly IBranding _branding;
	private readonly DefaultBranding _defaultBranding;
	private readonly Core.IBrandingParameters _brandingParameters;

	public BrandingSettingsBootstrapPane(IViewStateRepository viewStateRepository, IThemeManager themeManager, IBranding branding, DefaultBranding defaultBranding, Core.IBrandingParameters brandingParameters)
		: base(Settings.SettingsText.TaskBranding, PortalContent.Pages_Images_Settings_svg, IconNames.Settings)
	{
		_viewStateRepository = viewStateRepository;
		_themeManager = themeManager;
		_branding = branding;
		_defaultBranding = defaultBranding;
		_brandingParameters = brandingParameters;
	}

	public override string? LegacyPaneHelpTag => "branding";

	public override PanedControl CreateControlInstance(System.Web.UI.TemplateControl container, string id)
	{
		// Returns the key of the view state just saved; the same value goes into the parameters
		// and into the view's constructor.
		var viewStateKey = CreateViewState();
		// Current colours come from the theme manager and the defaults from BaseThemeBuilder, so
		// the client receives both values for each colour.
		var parameters = new BrandingSettingsViewParameters
		{
			viewStateKey = viewStateKey,
			darkBrandColor = _themeManager[ThemeComponents.Branding.DarkBrandColor],
			highlightLightColor = _themeManager[ThemeComponents.Branding.LightHighlightColor],
			highlightDarkColor = _themeManager[ThemeComponents.Branding.DarkHighlightColor],
			defaultDarkBrandColor = BaseThemeBuilder.DefaultDarkBrandColor,
			defaultHighlightLightColor = BaseThemeBuilder.DefaultLightHighlightColor,
			defaultHighlightDarkColor = BaseThemeBuilder.DefaultDarkHighlightColor,
			applicationName = _brandingParameters.ApplicationName,
			filenames = new Dictionary<string, string>
			{
				{ BrandingResource.LogoLightBackground.ToString(), CustomLogoLightBackgroundFilename! },
				{ BrandingResource.LogoDarkBackground.ToString(), CustomLogoDarkBackgroundFilename! },
				{ BrandingResource.FavIcon.ToString(), CustomFavIconFilename! },
				{ BrandingResource.HomeScreenIcon.ToString(), CustomHomeScreenIconFilename! },
			},
		};

		return new BrandingSettingsView(
			viewStateKey: viewStateKey,
			id: id,
			parametersJson: LegacyWebFormsSerializer.LegacyToJson(parameters)
		);
	}

	/// <summary>
	/// Generates a new key on every call. The four images copied from the current branding are the
	/// view state's starting content, and the state is saved before its key is returned.
	/// </summary>
	private ViewStateKey CreateViewState()
	{
		var viewStateKey = ViewStateKey.Generate();
		var viewState = new BrandingSettingsViewState(viewStateKey);
		
		viewState.Images[BrandingResource.LogoLightBackground] = new BrandingSettingsImage(_branding.LogoLightBackground);
		viewState.Images[BrandingResource.LogoDarkBackground] = new BrandingSettingsImage(_branding.LogoDarkBackground);
		viewState.Images[BrandingResource.FavIcon] = new BrandingSettingsImage(_branding.FavIcon);
		viewState.Images[BrandingResource.HomeScreenIcon] = new BrandingSettingsImage(_branding.HomeScreenIcon);
		
		_viewStateRepository.Save(viewState);
		
		return viewStateKey;
	}



	/// <summary>
	/// Compares Text only. For example, if the light-background logo's Text equals the default's,
	/// the result is null and no file name is sent, even when OriginalFileName is set.
	/// </summary>
	private string? CustomLogoLightBackgroundFilename =>
		_branding.LogoLightBackground.Text != _defaultBranding.LogoLightBackground.Text
			? _branding.LogoLightBackground.OriginalFileName
			: null;

	private string? CustomLogoDarkBackgroundFilename =>
		_branding.LogoDarkBackground.Text != _defaultBranding.LogoDarkBackground.Text
			? _branding.LogoDarkBackground.OriginalFileName
			: null;

	private string? CustomFavIconFilename =>
		_branding.FavIcon.Text != _defaultBranding.FavIcon.Text
			? _branding.FavIcon.OriginalFileName
			: null;

	private string? CustomHomeScreenIconFilename =>
		_branding.HomeScreenIcon.Text != _defaultBranding.HomeScreenIcon.Text
			? _branding.HomeScreenIcon.OriginalFileName
			: null;

	/// <summary>
	/// Used only as the shape of the parameters JSON, so its field names become the member names
	/// the serializer writes.
	/// </summary>
	[Serializable]
	public class BrandingSettingsViewParameters
	{
		public string? darkBrandColor;
		public string? defaultDarkBrandColor;
		public string? defaultHighlightDarkColor;
		public string? defaultHighlightLightColor;
		public Dictionary<string, string>? filenames;
		public string? highlightDarkColor;
		public string? highlightLightColor;
		public string? viewStateKey;
		public string? applicationName;
	}
}

/// <summary>
/// Angular pane control for the brandingSettings module, with no extra module dependencies.
/// </summary>
internal class BrandingSettingsView : AngularPaneControl
{
	public BrandingSettingsView(ViewStateKey viewStateKey, string id, string parametersJson) : 
		base(
			angularModuleName: @"brandingSettings",
			viewStateKey: viewStateKey,
			id: id,
			parametersJson: parametersJson,
			angularModuleDependencies: null) { }
}
