/*
 * Stages branding changes (two logos, favicon, home-screen icon, three theme colors, application
 * name) and then stores them. Upload, Delete, Download and Preview act only on the image map in
 * the view state, and nothing reaches the branding repository until Save runs. Save checks
 * permission and licence first. It then writes or deletes each image and the theme, updates the
 * application-name setting, and clears the theming cache when any image or theme change was
 * reported. The staged map is shared state, so a Delete or Upload made before Save decides what
 * Save writes for that resource.
 */
using System;
using System.Drawing.Imaging;
using System.Web;
using System.Web.Mvc;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Helpers.Branding;
using GarmeFen.Portal.ViewStates;
using GarmeFen.Portal.WebServices.v60;
using GarmeFen.Resources.Themes;
using ThemeComponents = GarmeFen.Resources.Themes.ThemeComponents;
using Pelvazo.Collections;
using Pelvazo.Text;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Routing;

namespace GarmeFen.Portal.Controllers
{
	[ViewStateController]
	public class BrandingSettingsController : Controller
	{
		/// <summary>
		/// Staged images keyed by BrandingResource, kept between requests; every API action reads
		/// or changes this map rather than the repository.
		/// </summary>
		private readonly BrandingSettingsViewState _viewState;
		private readonly IThemingCache _themingCache;
		private readonly GarmeFen.Core.Security.ISecurityService _securityService;
		private readonly IBrandingResourceRepository _brandingResourceRepository;
		private readonly IImageValidator _imageValidator;
		private readonly DefaultBranding _defaultBranding;
		private readonly IDownloadNotifier _downloadNotifier;
		/// <summary>
		/// Setting whose Value holds the application name; SaveApplicationName reads it and writes
		/// it back through _systemSettingsStore.
		/// </summary>
		private readonly BrandingParameters _systemBranding;
		private readonly ISystemSettingsStore _systemSettingsStore;
		private readonly GarmeFen.Core.Security.IOrganization _organization;
		private readonly GarmeFen.Core.Security.IUserProvider _user;
		private readonly GarmeFen.Core.Resources.Blobs.IBlobFactory _blobFactory;
		private readonly GarmeFen.Licensing.ILicensedFeaturesProvider _licensedFeaturesProvider;


		public BrandingSettingsController(
			BrandingSettingsViewState viewState,
			IThemingCache themingCache,
			GarmeFen.Core.Security.ISecurityService securityService,
			IBrandingResourceRepository brandingResourceRepository,
			IImageValidator imageValidator,
			DefaultBranding defaultBranding,
			IDownloadNotifier downloadNotifier,
			BrandingParameters systemBranding,
			ISystemSettingsStore systemSettingsStore,
			GarmeFen.Core.Security.IOrganization organization,
			GarmeFen.Core.Security.IUserProvider user,
			GarmeFen.Core.Resources.Blobs.IBlobFactory blobFactory,
			GarmeFen.Licensing.ILicensedFeaturesProvider licensedFeaturesProvider)
		{
			_viewState = viewState;
			_themingCache = themingCache;
			_securityService = securityService;
			_brandingResourceRepository = brandingResourceRepository;
			_imageValidator = imageValidator;
			_defaultBranding = defaultBranding;
			_downloadNotifier = downloadNotifier;
			_systemBranding = systemBranding;
			_systemSettingsStore = systemSettingsStore;
			_organization = organization;
			_user = user;
			_blobFactory = blobFactory;
			_licensedFeaturesProvider = licensedFeaturesProvider;
		}

		#region Api

		/// <summary>
		/// The data is validated before staging, so a rejected file throws
		/// InvalidImageFileException and leaves the earlier staged entry in place; on success the
		/// entry is replaced by a new BrandingSettingsImage and the file name goes back as JSON.
		/// </summary>
		public JsonNetResult<string> Upload(string brandingResource, HttpPostedFileBase file)
		{
			var brandingResourceEnum = brandingResource.ToEnum<BrandingResource>();

			IFile fileInfo = new HttpFile(file);

			ValidateImage(fileInfo, brandingResourceEnum);

			_viewState.Images[brandingResourceEnum] = CreateBlobFromFile(fileInfo);

			return JsonNetResult.Create(fileInfo.FileName);
		}

		/// <summary>
		/// Only marks the staged entry; the stored resource is removed later, when SaveImage sees
		/// IsDeleted during Save.
		/// </summary>
		public void Delete(string brandingResource)
		{
			var brandingResourceEnum = brandingResource.ToEnum<BrandingResource>();

			_viewState.Images[brandingResourceEnum].IsDeleted = true;
		}
        
		[HttpGet]
		public FileResult Download(string brandingResource)
		{
			var brandingResourceEnum = brandingResource.ToEnum<BrandingResource>();

			var blob = _viewState.Images[brandingResourceEnum].Blob;

			// The download name is escaped for Windows file naming, and the file result is built
			// inside NotifyAfter.
			return _downloadNotifier.NotifyAfter(() => File(blob.BinaryData, blob.MimeType, blob.OriginalFileName.EscapeForWindowsFileName()));
		}

		[HttpGet]
		public FileContentResult Preview(string brandingResource)
		{
			var brandingResourceEnum = brandingResource.ToEnum<BrandingResource>();

			var sessionImageIsDeleted = _viewState.Images[brandingResourceEnum].IsDeleted;

			// A resource marked deleted previews as the default, which is what applies once Save
			// deletes the stored copy.
			var blob = sessionImageIsDeleted
					? _defaultBranding.GetBrandingResource(brandingResourceEnum)
					: _viewState.Images[brandingResourceEnum].Blob;

			return File(blob.BinaryData, blob.MimeType);
		}

		public void Save(BrandingSettingsUpdateModel updateModel)
		{
			var customizationUpdated = false;

			// Both the ConfigureSiteSettings permission and the customization licence are
			// required; if either is missing, a 403 is thrown before anything is written.
			if (!_securityService.CanPerform(_organization, GlobalPermissionAction.ConfigureSiteSettings, _user.User) || 
				!_licensedFeaturesProvider.IsLicensed("GlobalPermissionAction.Customization")) 
			{
				throw new HttpException(403, WebServiceText.NotLicensedToCustomizeApplication) { Data = { { "Reason", "Not licensed to customize application" } } };
			}

			// The non-short-circuit | makes all five saves run even after one returns true; with
			// || the later images and the theme would be skipped.
			customizationUpdated |= SaveImage(BrandingResource.LogoLightBackground)
				| SaveImage(BrandingResource.LogoDarkBackground)
				| SaveImage(BrandingResource.FavIcon)
				| SaveImage(BrandingResource.HomeScreenIcon)
				| SaveTheme(updateModel);
			
			// Runs on every Save but does not affect customizationUpdated, so a name-only change
			// leaves the theming cache as it is.
			SaveApplicationName(updateModel.ApplicationName);

			if (customizationUpdated)
			{
				//Ensure that theming cache is invalidated.
				_themingCache.Clear();
			}
		}
		#endregion

		/// <summary>
		/// Returns whether stored data changed: for a deleted entry, the repository Delete result;
		/// for a blob equal to the default, false with no write, so any copy already stored stays;
		/// otherwise a save and true.
		/// </summary>
		private bool SaveImage(BrandingResource brandingResource)
		{
			var sessionValue = _viewState.Images[brandingResource];
			var defaultValue = _defaultBranding.GetBrandingResource(brandingResource);

			if (sessionValue.IsDeleted)
			{
				return _brandingResourceRepository.Delete(brandingResource);
			}
			else if (IsBlobSameAsDefault(sessionValue.Blob, defaultValue))
			{
				return false;
			}

			_brandingResourceRepository.Save(sessionValue.Blob, brandingResource);
			return true;

		}

		/// <summary>
		/// Equality is judged on the Text property only.
		/// </summary>
		private static bool IsBlobSameAsDefault(Blob blob, Blob defaultBlob)
		{
			return blob.Text == defaultBlob.Text;
		}

		/// <summary>
		/// When all three colors equal the defaults the stored theme is deleted; otherwise the
		/// stored theme, or a new one, is updated and saved only if a component actually changed.
		/// </summary>
		private bool SaveTheme(BrandingSettingsUpdateModel updateModel)
		{
			var customizationUpdated = false;

			//If theme is the same as default, remove settings for custom theme.
			if (IsThemeSameAsDefault(updateModel))
			{
				return _brandingResourceRepository.Delete(BrandingResource.Theme);
			}

			var theme = _brandingResourceRepository.Get<Theme>(BrandingResource.Theme)
										.Or(() => new Theme());

			// The | operator is used for the same reason as in Save: each of the three components
			// must be set even after an earlier one changed.
			customizationUpdated |= SetThemeComponentIfModified(theme, ThemeComponents.Branding.DarkBrandColor, updateModel.DarkBrandColor)
									| SetThemeComponentIfModified(theme, ThemeComponents.Branding.LightHighlightColor, updateModel.LightHighlightColor)
									| SetThemeComponentIfModified(theme, ThemeComponents.Branding.DarkHighlightColor, updateModel.DarkHighlightColor);

			if (customizationUpdated)
			{
				_brandingResourceRepository.Save(theme, BrandingResource.Theme);
			}

			return customizationUpdated;
		}

		private static bool IsThemeSameAsDefault(BrandingSettingsUpdateModel updateModel)
		{
			// All three colors must match; one differing color is enough to keep a stored custom
			// theme.
			return updateModel.DarkBrandColor == BaseThemeBuilder.DefaultDarkBrandColor
				&& updateModel.LightHighlightColor == BaseThemeBuilder.DefaultLightHighlightColor
				&& updateModel.DarkHighlightColor == BaseThemeBuilder.DefaultDarkHighlightColor;
		}

		private static bool SetThemeComponentIfModified(Theme theme, Enum key, string newValue)
		{
			if (theme[key] != newValue)
			{
				theme[key] = newValue;
				return true;
			}

			return false;
		}

		private void SaveApplicationName(string? applicationName)
		{
			// With no stored setting, a new JsonBrandingParameters is used, so the first name
			// written creates the setting.
			var branding = _systemBranding.Value ?? new JsonBrandingParameters();
			// Empty and null both count as no name, so a stored null and a posted "" compare equal
			// and nothing is written.
			var sanitizedName = applicationName.NullIfEmpty(); //Sanitize application name, set to null if empty

			if (sanitizedName != branding.ApplicationName)
			{
				branding.ApplicationName = sanitizedName;
				_systemSettingsStore.ChangeSettings(writer =>
				{
					SettingWriter.Set(writer, _systemBranding, branding);
				});
			}
		}

		/// <summary>
		/// Validates images based on the brandingResource (type).
		/// </summary>
		private void ValidateImage(IFile fileInfo, BrandingResource brandingResourceEnum)
		{
			// The favicon must be in icon format; every other resource only needs to be some valid
			// image.
			if (brandingResourceEnum == BrandingResource.FavIcon)
			{
				if (!_imageValidator.IsValidImageWithFormat(fileInfo.Data, ImageFormat.Icon))
				{
					throw new InvalidImageFileException();
				}
			}
			else
			{
				if (!_imageValidator.IsValidImage(fileInfo.Data))
				{
					throw new InvalidImageFileException();
				}
			}
		}

		private BrandingSettingsImage CreateBlobFromFile(IFile file)
		{
			var blob = _blobFactory.CreateBlob(file);
			var image = new BrandingSettingsImage(blob);

			return image;
		}
	}

	/// <summary>
	/// Thrown by ValidateImage when uploaded data fails the check for its resource type.
	/// </summary>
	public class InvalidImageFileException : Exception
	{
	}

	/// <summary>
	/// Posted to Save; the three colors are compared with the BaseThemeBuilder defaults to decide
	/// whether a custom theme is kept.
	/// </summary>
	public class BrandingSettingsUpdateModel
	{
		public required string? ApplicationName { get; set; }

		public required string DarkBrandColor { get; set; }
		public required string LightHighlightColor { get; set; }
		public required string DarkHighlightColor { get; set; }
	}
}
