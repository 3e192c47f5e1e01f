/*
 * Gives a profile options object built from a copy of the current profile and the current
 * organization's id; it is created on first read and reused afterwards.
 */
using GarmeFen.Core.Cloning;
using GarmeFen.Core.Security;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
	public class ThemeViewState
	{
		private IProfileOptions _profileOptions;

		public IProfileOptions ProfileOptions => _profileOptions ?? (_profileOptions = new ProfileOptions(Cloner.CloneLikeXml(Profile.Current), Organization.Current.TypedId));
	}
}
