/*
 * Saves the organization's map settings from a JSON string posted by the client. It does this only
 * for users with the site-settings configuration permission. The JSON is deserialized to
 * MapSettings and written under the injected setting key inside one ChangeSettings callback.
 */
using System.Web;
using System.Web.Mvc;
using Autofac.AttributeExtensions;

using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using Pelvazo.Text;
using Pelvazo.JsonSerialization;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Settings;

namespace GarmeFen.Portal.Controllers
{
	public class MapSettingsController : Controller
	{
		private readonly ISecurityService securityService;
		private readonly MapSettingsSetting mapSettingsSetting;
		private readonly IOrgSettingsStore orgSettings;

		public MapSettingsController(ISecurityService securityService, MapSettingsSetting mapSettingsSetting, IOrgSettingsStore orgSettings)
		{
			this.securityService = securityService;
			this.mapSettingsSetting = mapSettingsSetting;
			this.orgSettings = orgSettings;
		}

		public void Update(string json)
		{
			if(!securityService.CanPerform(GlobalPermissionAction.ConfigureSiteSettings))
				throw new HttpException(403, SecurityText.PermissionDenied.FormatWith(GlobalPermissionAction.ConfigureSiteSettings.GetLocalized())) { Data = { { "Reason", "User doesn't have permission to configure site settings" } } };

			orgSettings.ChangeSettings(w =>
			{
				SettingWriter.Set(w, mapSettingsSetting, json.PelvazoFromCleanJson<MapSettings>());
			});
		}

	}
}
