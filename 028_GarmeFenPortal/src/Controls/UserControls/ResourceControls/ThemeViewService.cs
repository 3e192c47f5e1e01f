/*
 * Script-callable web service that forwards theme edits from the browser. Each call builds a fresh
 * ThemeViewController for the given state pocket. Calls that change the theme hold the session
 * write lock, while RefreshStyles takes only the read lock.
 */
using System.Collections.Generic;
using System.Web.Script.Services;
using System.Web.Services;
using GarmeFen.Portal.Helpers;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
	[WebService(Namespace = "http://tempuri.org/")]
	[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
	[ScriptService]
	public class ThemeViewService : WebService
	{
		[WebMethod]
		public string SetThemeComponent(string statePocketKey, string key, string value)
		{
			// The lock is held until the controller has finished and its script is returned.
			using (WebServiceHelper.AcquireSessionWriteLock())
			{
				var controller = new ThemeViewController(statePocketKey);
				return controller.SetThemeComponent(key, value);
			}
		}

		[WebMethod]
		public string RefreshStyles(string statePocketKey)
		{
			using (WebServiceHelper.AcquireSessionReadLock())
			{
				var controller = new ThemeViewController(statePocketKey);
				return controller.RefreshStyles();
			}
		}

		[WebMethod]
		public void SetApplicableResourceTypes(string statePocketKey, IEnumerable<string> applicableResourceTypes)
		{
			using (WebServiceHelper.AcquireSessionWriteLock())
			{
				var controller = new ThemeViewController(statePocketKey);
				controller.SetApplicableResourceTypes(applicableResourceTypes);
			}
		}
	}
}
