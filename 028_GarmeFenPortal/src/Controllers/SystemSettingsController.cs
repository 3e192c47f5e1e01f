/*
 * Defines the view models for system settings exchanged with the client, plus a controller that
 * reads and writes them through IVisibleSystemSettingsPresenter. Each view model's Type gives a
 * string discriminator next to its value, "Enum" or "TimeSpan".
 */
using System.Collections.Generic;
using System.Web.Mvc;
using Controller = System.Web.Mvc.Controller;
using System.Web.SessionState;
using GarmeFen.Portal.Controls;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Enums;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Routing;

namespace GarmeFen.Portal.Controllers
{
    /// <summary>
    /// TEnum is limited to value types; EnumValues lists the EnumValue entries sent alongside
    /// Value.
    /// </summary>
    internal class EnumSettingViewModel<TEnum> : SettingViewModel where TEnum : struct
    {
        public override string Type => "Enum";
        public TEnum Value { get; set; }
        public IReadOnlyCollection<EnumValue> EnumValues { get; set; }
    }

    [UsedInTypeScript]
    public class TimeSpanSettingViewModel : SettingViewModel
    {
        public override string Type => nameof(System.TimeSpan);
        public System.TimeSpan Value { get; set; }
        public System.TimeSpan Minimum { get; set; }
        public System.TimeSpan Maximum { get; set; }
    }

    [UsedInTypeScript]
    public class ChangeSettingsRequest
    {
        public Dictionary<string, string> Changes { get; set; }

        /// <summary>The changes as the settings presenter applies them, one per setting.</summary>
        public IEnumerable<SettingsMutation> Settings { get; set; }
    }
    
    /// <summary>
    /// The route attributes let calls through before startup completes and without login, while
    /// SystemAdministratorsOnly still restricts them. Session state is disabled, so neither action
    /// can read the session.
    /// </summary>
    [PelvazoRoute(
        AllowPreStartup = true,
        AllowAnonymous = true)]
    [SystemAdministratorsOnly]
    [SessionState(SessionStateBehavior.Disabled)]
    [TypeScriptService]
    public class SystemSettingsController : Controller
    {
        private readonly IVisibleSystemSettingsPresenter settingsPresenter;

        public SystemSettingsController(IVisibleSystemSettingsPresenter settingsPresenter)
        {
            this.settingsPresenter = settingsPresenter;
        }
        
        public JsonNetResult<IEnumerable<SettingViewModel>> GetSettings() 
            => JsonNetResult.CreateForTypeScript(settingsPresenter.GetSettings());
        
        [HttpPost]
        public void SetSettings(ChangeSettingsRequest settings) => settingsPresenter.SetSettings(settings);
    }
}
