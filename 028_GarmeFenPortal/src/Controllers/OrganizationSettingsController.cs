/*
 * Exposes the visible system settings to TypeScript clients. GetSettings returns the presenter's
 * settings as JSON, and the POST-only SetSettings passes the change request straight to the
 * presenter. Session state is disabled, so these actions neither read nor lock the session.
 */
using System.Collections.Generic;
using System.Web.Mvc;
using System.Web.SessionState;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Mvc;

namespace GarmeFen.Portal.Controllers
{
    [TypeScriptService]
    [SessionState(SessionStateBehavior.Disabled)]
    public class OrganizationSettingsController : Controller
    {
        private readonly IVisibleSystemSettingsPresenter _settingsPresenter;

        public OrganizationSettingsController(IVisibleSystemSettingsPresenter settingsPresenter)
        {
            _settingsPresenter = settingsPresenter;
        }

        public JsonNetResult<IEnumerable<SettingViewModel>> GetSettings()
        {
            return JsonNetResult.CreateForTypeScript(_settingsPresenter.GetSettings());
        }

        [HttpPost]
        public void SetSettings(ChangeSettingsRequest settings)
        {
            _settingsPresenter.SetSettings(settings);
        }
    }
}
