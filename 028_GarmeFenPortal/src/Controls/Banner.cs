/*
 * Builds the page banner during init. A callback supplies the message sender, session id and
 * profile, which are stored in fields. The banner always gets a React bootstrap and, for profiles
 * not on the new UI, an Angular one. Working-date changes are then relayed to the session group.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Modules;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
namespace GarmeFen.Portal.Controls
{
	public class Banner : BaseControl
	{
		private IClientMessageSender _messageSender;
		private SessionId _sessionId;
		private IOrganizationScopedProfile _profile;

		protected HtmlGenericControl AngularBanner;

		protected AngularRibbonManager angularRibbonManager;
		protected PelvazoOptionItemEventManager pelvazoOptionItemEventManager;

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			InitializeBanner();
		}
		private void InitializeBanner()
		{
			// The fields are set only inside this callback, and the profile check below needs
			// _profile to be assigned by then.
			GarmeFen.Portal.Modules.FakeInjection.Construct.With<IClientMessageSender, SessionId, IOrganizationScopedProfile>((messageSender, sessionId, profile) =>
			{
				_messageSender = messageSender;
				_sessionId = sessionId;
				_profile = profile;
			});
			AngularBanner.Controls.Add(new ReactBootstrapControl("Pelvazo.Banner", null));
			if (!_profile.IsUsingNewUI())
				AngularBanner.Controls.Add(new AngularBootstrapControl("portalBanner", "{}"));
			// Each working-date change makes OnUserDetailsChanged send a UserDetailsChangedEvent
			// to this session's group.
			EventManager.Current.WorkingDateChanged += OnUserDetailsChanged;
		}

		private void OnUserDetailsChanged(object o, EventArgs eventArgs)
		{
			_messageSender.SendEventToSessionGroup(_sessionId, new UserDetailsChangedEvent());
		}
	}
}
