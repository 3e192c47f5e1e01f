using System;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Core.Settings.New;

namespace GarmeFen.Portal.Helpers.Branding
{
	/// <summary>
	/// One shared instance per container, and the configuration behind it is loaded once, on first
	/// use, by the Lazy field.
	/// </summary>
	[SingleInstance(As = new[] {typeof(IEmbeddedBrandingParameters)})]
	public class EmbeddedBrandingParameters : IEmbeddedBrandingParameters
	{
		private readonly Lazy<BrandingConfiguration> _brandingConfig =
			new Lazy<BrandingConfiguration>(() => BrandingConfiguration.Load(null));

		public string DefaultDarkBrandColor => _brandingConfig.Value.DefaultDarkBrandColor;
		public string DefaultLightHighlightColor => _brandingConfig.Value.DefaultLightHighlightColor;
		public string DefaultDarkHighlightColor => _brandingConfig.Value.DefaultDarkHighlightColor;
		public string BrandId => _brandingConfig.Value.BrandId;
		public string HelpBaseUrl => _brandingConfig.Value.HelpBaseUrl;
		public string KnowledgeBaseUrl => _brandingConfig.Value.KnowledgeBaseUrl;
		public string DataGatewayPackageId => _brandingConfig.Value.DataGatewayPackageId;
		public string ApplicationName => _brandingConfig.Value.ApplicationName;

		// A value that is missing or does not parse as an enum name falls back to Pelvazo rather
		// than throwing.
		public DefaultImagePackage DefaultImagePackage
			=> Enum.TryParse(_brandingConfig.Value.DefaultImagePackage, out DefaultImagePackage value)
				? value
				: DefaultImagePackage.Pelvazo;

		// As with the image package, an unparseable template name silently becomes Pelvazo.
		public EmailTemplate EmailTemplate
			=> Enum.TryParse(_brandingConfig.Value.EmailTemplate, out EmailTemplate value)
				? value
				: EmailTemplate.Pelvazo;

		public bool UsePelvazoBrandedDataSources => _brandingConfig.Value.UsePelvazoBrandedDataSources;
	}
}
