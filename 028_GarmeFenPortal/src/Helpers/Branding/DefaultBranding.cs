/*
 * Supplies the built-in branding used when no stored organization branding applies. The configured
 * default image package picks one of two nested brandings on first use:
 * DefaultImagePackage.Pelvazo gives PelvazoBranding, and any other value gives SageBranding. Both
 * load logos and icons as embedded assembly resources through EmbeddedResourceBranding, create
 * each blob once and keep it, and resolve URLs through the content URL resolver on each read.
 * Every IBranding member except IsCustomLogo forwards to that inner branding.
 */
using System.IO;
using System.Reflection;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Core.Resources.Blobs;
using GarmeFen.Core.Settings.New;
using GarmeFen.Resources.Themes;
using Pelvazo.Reflection;
using Pelvazo.Web.Core;
using GarmeFen.Portal;

namespace GarmeFen.Portal.Helpers.Branding
{
	/// <summary>
	/// This is registered as a single instance under its concrete type only, so consumers such as
	/// BrandingProvider depend on DefaultBranding directly.
	/// </summary>
	[SingleInstance(AsImplementedInterfaces = false)]
	public class DefaultBranding : IBranding
	{
		private readonly IContentUrlResolver _contentUrlResolver;
		private readonly IInsecureBlobFactory _insecureBlobFactory;
		private readonly IBrandingParameters _brandingParameters;

		public DefaultBranding(
			IContentUrlResolver contentUrlResolver, IInsecureBlobFactory insecureBlobFactory, IBrandingParameters brandingParameters)
		{
			_contentUrlResolver = contentUrlResolver;
			_insecureBlobFactory = insecureBlobFactory;
			_brandingParameters = brandingParameters;
		}

		/// <summary>
		/// Any image package other than Pelvazo is reported as a custom logo.
		/// </summary>
		public bool IsCustomLogo => _brandingParameters.DefaultImagePackage != DefaultImagePackage.Pelvazo;

		public Blob LogoLightBackground => InnerBranding.LogoLightBackground;
		public Blob LogoDarkBackground => InnerBranding.LogoDarkBackground;
		public Blob FavIcon => InnerBranding.FavIcon;
		public Blob HomeScreenIcon => InnerBranding.HomeScreenIcon;
		public string WatermarkUrl => InnerBranding.WatermarkUrl;
		public string FavIconUrl => InnerBranding.FavIconUrl;
		public ITheme Theme => InnerBranding.Theme;

		private IBranding InnerBranding
		{
			get
			{
				// The inner branding is chosen once and kept by this single instance, so a later
				// change to the image package no longer switches logos. IsCustomLogo, by contrast,
				// reads the setting on every call.
				return _innerBranding ?? (_innerBranding = _brandingParameters.DefaultImagePackage != DefaultImagePackage.Pelvazo ? (IBranding)new SageBranding(_contentUrlResolver, _insecureBlobFactory) : new PelvazoBranding(_contentUrlResolver, _insecureBlobFactory));
			}
		}

		/// <summary>
		/// This stays null until InnerBranding is first read.
		/// </summary>
		private IBranding _innerBranding;

		/// <summary>
		/// Used for every non-Pelvazo image package, with no watermark and an empty theme.
		/// </summary>
		private class SageBranding : EmbeddedResourceBranding, IBranding
		{
			private readonly IContentUrlResolver _urlResolver;
			private Blob _logoLightBackground;
			private Blob _logoDarkBackground;
			private Blob _homeScreenIcon;
			private Blob _favIconBlob;

			public SageBranding(IContentUrlResolver urlResolver, IInsecureBlobFactory insecureBlobFactory)
				: base(insecureBlobFactory)
			{
				_urlResolver = urlResolver;
			}

			public bool IsCustomLogo => true;
			public Blob LogoLightBackground => _logoLightBackground ??
							  (_logoLightBackground = CreateBlobFromResourceName("GarmeFen.Portal.Images.Branding.Sage.LogoLightBackground.png"));
			/// <summary>
			/// The NewUI switch is checked only on the first read. A later switch change does not
			/// replace the kept blob.
			/// </summary>
			public Blob LogoDarkBackground => _logoDarkBackground
			                                  ?? (_logoDarkBackground = CreateBlobFromResourceName(CoreSwitch.NewUI.Enabled ? "GarmeFen.Portal.Images.Branding.Sage.SageLogoSvg.svg" : "GarmeFen.Portal.Images.Branding.Sage.LogoDarkBackground.png"));
			public Blob FavIcon => _favIconBlob ?? (_favIconBlob = CreateBlobFromResourceName("GarmeFen.Portal.Images.Branding.Sage.favicon.ico"));
			public Blob HomeScreenIcon => _homeScreenIcon ?? (_homeScreenIcon = CreateBlobFromResourceName("GarmeFen.Portal.Images.Branding.Sage.HomeScreenIcon.png"));
			public string WatermarkUrl => string.Empty;
			/// <summary>
			/// Unlike the blobs, the URL is resolved on every read and not kept.
			/// </summary>
			public string FavIconUrl => _urlResolver.Create(PortalContent.Images_Branding_Sage_favicon_ico);
			public ITheme Theme => GarmeFen.Resources.Themes.Theme.Empty;
		}

		/// <summary>
		/// Used only for DefaultImagePackage.Pelvazo. Unlike SageBranding, it reports no custom
		/// logo and supplies a watermark URL.
		/// </summary>
		private class PelvazoBranding : EmbeddedResourceBranding, IBranding
		{
			private readonly IContentUrlResolver _urlResolver;
			private Blob _logoLightBackground;
			private Blob _logoDarkBackground;
			private Blob _homeScreenIcon;
			private Blob _favIconBlob;

			public PelvazoBranding(IContentUrlResolver urlResolver, IInsecureBlobFactory insecureBlobFactory)
				: base(insecureBlobFactory)
			{
				_urlResolver = urlResolver;
			}

			public bool IsCustomLogo => false;
			public Blob LogoLightBackground => _logoLightBackground ??
			                  (_logoLightBackground = CreateBlobFromResourceName("GarmeFen.Portal.Controls.UserControls.Ribbon.Images.Jewel.svg"));
			/// <summary>
			/// With NewUI off, the dark-background and light-background logos load the same
			/// Jewel.svg resource.
			/// </summary>
			public Blob LogoDarkBackground => _logoDarkBackground ?? (_logoDarkBackground = CreateBlobFromResourceName(CoreSwitch.NewUI.Enabled ? "GarmeFen.Portal.Controls.UserControls.Ribbon.Images.LogoDarkBackground.svg" : "GarmeFen.Portal.Controls.UserControls.Ribbon.Images.Jewel.svg"));
			public Blob FavIcon => _favIconBlob ?? (_favIconBlob = CreateBlobFromResourceName("GarmeFen.Portal.favicon.svg"));
			public Blob HomeScreenIcon => _homeScreenIcon ?? (_homeScreenIcon = CreateBlobFromResourceName("GarmeFen.Portal.Images.AndroidLogo.png"));
			public string WatermarkUrl => _urlResolver.Create(PortalContent.Images_ZWatermark_svg);
			public string FavIconUrl => _urlResolver.Create(PortalContent.favicon_svg);
			public ITheme Theme => GarmeFen.Resources.Themes.Theme.Empty;
		}

		/// <summary>
		/// Shared base of both nested brandings. It turns an embedded resource name into a blob,
		/// finding the owning assembly from the name and using that same name for the blob.
		/// </summary>
		private class EmbeddedResourceBranding
		{
			private readonly IInsecureBlobFactory _insecureBlobFactory;

			protected EmbeddedResourceBranding(IInsecureBlobFactory insecureBlobFactory)
			{
				_insecureBlobFactory = insecureBlobFactory;
			}

			protected Blob CreateBlobFromResourceName(string resourceName)
			{
				Assembly assembly = resourceName.GetAssemblyForResource();
				var content = assembly.GetEmbeddedResourceBytes(resourceName);
				return _insecureBlobFactory.CreateBlob(resourceName, content);
			}
		}
	}
}
