/*
 * Reads setting view models and applies a change request back.
 */
using System.Collections.Generic;

namespace GarmeFen.Portal.Controllers
{
	public interface IVisibleSystemSettingsPresenter
	{
		IEnumerable<SettingViewModel> GetSettings();
		void SetSettings(ChangeSettingsRequest settings);
	}
}
