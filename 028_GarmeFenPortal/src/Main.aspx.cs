using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Serilog;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Licensing.LicenseProvider;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Controls.Settings;
using GarmeFen.Portal.Controls.UserControls;
using GarmeFen.Portal.Controls.UserControls.ModalPopups;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Helpers.Branding;
using GarmeFen.Portal.Modules;
using GarmeFen.Portal.Pages;
using GarmeFen.Resources.Events;
using Pelvazo.Caching;
using Pelvazo.Collections;
using Pelvazo.DependencyInjection;
using Pelvazo.Exceptions;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;
using Pelvazo.Web.Core.Api;
using Pelvazo.UI.OptionItems;
using ModalPopupContainer = GarmeFen.Portal.Controls.UserControls.ModalPopups.ModalPopupContainer;

namespace GarmeFen.Portal
{
	public partial class Main : BasePage
	{
		/// <summary>
		/// Combined with PageKey.Current in StatePocketKey, so each page instance keeps its own
		/// state pocket.
		/// </summary>
		private const string _statePocketKey = "EFBF787D-A544-489b-955C-78DCB0FE535B";

		private ModalPopupContainer _simpleMessagePopup;

		private MainOptionProvider MyOptionProvider => OptionProviderService.FromStatePocketKey<MainOptionProvider>(StatePocket.StatePocketKey);
		protected override string StatePocketKey => _statePocketKey + PageKey.Current;

		public new Pages.BI Master => (Pages.BI)base.Master;

		private MainPageRequestInitializer _pageRequestInitializer;
		private IDefaultRolesSetup _defaultRolesSetup;
		private IPortalCacheClearingService _cacheClearing;
		private IEventEvaluator _eventEvaluator;
		private ILicenseStore _licenseStore;
		private IUrlResolver _urlResolver;
		private IBranding _branding;
		private IOrganizationScopedProfile _profile;

		protected override void OnPreInit(EventArgs e)
		{
			base.OnPreInit(e);
			// Fields are filled here, before base.OnPreInit returns control to later stages;
			// PreInit below reads _pageRequestInitializer, so this call must come first.
			FakeInjection.Construct.With<MainPageRequestInitializer, IDefaultRolesSetup, IPortalCacheClearingService, IEventEvaluator, ILicenseStore, IUrlResolver, IBranding, IOrganizationScopedProfile>(
				(pageRequestInitializer, defaultRolesSetup, cacheClearing, eventEvaluator, licenseStore, urlResolver, branding, profile) =>
				{
					_pageRequestInitializer = pageRequestInitializer;
					_defaultRolesSetup = defaultRolesSetup;
					_cacheClearing = cacheClearing;
					_eventEvaluator = eventEvaluator;
					_licenseStore = licenseStore;
					_urlResolver = urlResolver;
					_branding = branding;
					_profile = profile;
				});

			_pageRequestInitializer.PreInit(IsPostBack);
		}

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);

			// Created in OnInit so the popup exists in the control tree before view state and
			// postback events are processed; ShowSimpleMessage relies on it being present.
			_simpleMessagePopup = new ModalPopupContainer()
			{
				ControlType = typeof(SimpleMessageBox),
				ID = "SimpleMessagePopup"
			};
			portalBody.Controls.Add(_simpleMessagePopup);

			// Subscribed on every request, since the handler is attached to this page instance
			// only.
			EventManager.Current.ShowSimpleMessage += ShowSimpleMessageHandler;

			// This looks ugly, but let's pretend this is some kind of async postback handler...
			if (Request.Params["undefined__CALLBACKID"].IsNotEmpty())
			{
				// Requests carrying this parameter end here with an empty response, before option
				// binding, icons or fonts are set up.
				Response.End();
				return;
			}

			if (!IsPostBack)
			{
				// Full page reload -- write to debug so that we can count the number of page reloads
				// in load tests and in the production log.
				Log.Information("Full page load on Main.aspx. Page Key={PageKey} Session ID={SessionId}", PageKey.Current, Session.SessionID);
			}

			// Binding happens on every request, postback or not, so option item events can reach
			// the Ribbon_ handlers.
			MyOptionProvider.Bind(this);

			favicon.Attributes["href"] = _branding.FavIconUrl;
			safariShortcutIcon.Attributes["href"] = _urlResolver.Action("HomeScreenIcon", "Branding");

			if (PortalSwitch.ServeFonts.Enabled)
			{
				HtmlGenericControl fontControl = new HtmlGenericControl("link");
				fontControl.Attributes["rel"] = "stylesheet";
				fontControl.Attributes["href"] = _urlResolver.Action("Css", "Font");
				fontControl.Attributes["type"] = "text/css";
				Header.Controls.Add(fontControl);
			}
		}

		internal void Ribbon_ShowSettings(object sender, OptionItemEventArgs e)
		{
			MultipaneViewController multipaneViewController = MultipaneViewController.ForPageKey(PageKey.Current);

			// Reuses an existing settings pane if one is open, so repeated clicks never stack
			// several settings panes.
			SettingsPane oldPane = multipaneViewController.Panes.FirstOrDefault(t => t is SettingsPane) as SettingsPane;
			if (oldPane == null)
			{
				multipaneViewController.CreatePaneAndSwitch(new SettingsPane());
			}
			else
			{
				multipaneViewController.SwitchPane(oldPane);
			}
		}

		// Note: this should really be in MyOptionProvider, but it is difficult to access the profile from MyOptionProvider.
		// The profile is converted from current user that is stored in session and MyOptionProvider does not have access
		// since we can't really pass session data to option item event handlers, which are almost always just static.
		public void Ribbon_OptionItemsChanged(object sender, OptionItemEventArgs e)
		{
			// Marked dirty before the global event fires, so listeners that reread options see the
			// changed state.
			MyOptionProvider.MarkAsDirty();
			EventManager.Current.InvokeGlobalOptionsChanged(sender);
		}

		// Note: this should really be in MyOptionProvider, but it is difficult to access the profile from MyOptionProvider.
		// The profile is converted from current user that is stored in session and MyOptionProvider does not have access
		// since we can't really pass session data to option item event handlers, which are almost always just static.
		public void Ribbon_PortalPanesChanged(object sender, OptionItemEventArgs e)
		{
			EventManager.Current.InvokePortalPaneCollectionChanged(this);
		}

		public void Ribbon_DoPostBack(object sender, OptionItemEventArgs e)
		{
			// This method exists to test PostBack to a MasterPage event handler.
		}

		/// Demonstrate exception logged with post processing localization.
		public void Ribbon_ThrowLocalizedException(object sender, OptionItemEventArgs e)
		{
			throw new LocalizedException("Technical error message.", "Advanced error message.", "Simple error message.");
		}

		/// Demonstrate exception logged with default localization.
		public void Ribbon_ThrowException(object sender, OptionItemEventArgs e)
		{
			Exception innerException = new Exception("Inner exception message.");
			// Exception with no localization, so it becomes system message.
			throw new Exception("Default exception message.", innerException);
		}

		public void Ribbon_ClearCache(object sender, OptionItemEventArgs e)
		{
			_cacheClearing.Clear(CacheArea.All);
		}

		public void Ribbon_GarbageCollection(object sender, OptionItemEventArgs e)
		{
			GarbageCollector.ForceGarbageCollection();
		}

		public void Ribbon_ReloadCss(object arg1, OptionItemEventArgs arg2)
		{
			// 1. remove cached theme
			CacheProvider.Shared.Remove(CacheDependencies.ThemeKey);

			// 2. update not-cached portion of resources with inline theme styles
			PortalThemeManager.StylesheetGroupCssHasChanged(PortalThemeManager.ResourceStyleSheetsLinkId, PageKey.Current);

			// 3. update global styles on the client
			ScriptManager.RegisterStartupScript(this, GetType(), Guid.NewGuid().ToString(), "ThemeManager.UpdateGlobalStyles();", true);
		}

		public void Ribbon_ExportSystemContent(object sender, OptionItemEventArgs e)
		{
			// Read through the insecure service, so the current user's permissions are not applied
			// to this export.
			Folder content = (Folder)((IContextualResourceService)InsecureResourceService.Static).GetResourceForRead(Organization.SystemContentRootFolderGuid);

			// Folder name combines content name, day, month, hour and minute, e.g. "Content - 5-3
			// - 14-7"; two exports in the same minute share a folder, and the year is not
			// included.
			string filePath = string.Format(@"C:\{0} - {1}-{2} - {3}-{4}", content.Name.Value, DateTime.Now.Day, DateTime.Now.Month, DateTime.Now.Hour, DateTime.Now.Minute);

			SaveFolderRecursive(filePath, content);

			// The path is inserted into HTML markup as is.
			ShowSimpleMessage("Export Successful", "The internal System Content has been exported to:<br><br><b>" + filePath + "</b>");
		}

		public void Ribbon_EvaluateEvents(object sender, OptionItemEventArgs e)
		{
			_eventEvaluator.EvaluateAllActions();
		}

		public void Ribbon_PurgeDeleted(object sender, OptionItemEventArgs args)
		{
			// Without the permission nothing happens and no message is shown.
			if (SecurityService.CanPerform(GlobalPermissionAction.EditAllFoldersDeletedResources, GarmeFen.Core.Security.User.CurrentUser))
			{
				// Int32.MaxValue is passed as the limit so every deleted resource is included.
				PersistenceSettings.Manager.RemoveDeletedResources(Int32.MaxValue);
				ShowSimpleMessage(PersistenceText.Title_DeletedItemsPurged, PersistenceText.Message_DeletedItemsPurged);
			}
		}

		public void Ribbon_ResetDefaultRoles(object sender, OptionItemEventArgs args)
		{
			if (SecurityService.CanPerform(GlobalPermissionAction.ManageSecurity, GarmeFen.Core.Security.User.CurrentUser))
			{
				ILicenseWrapper license = _licenseStore.GetLicense();
				// Every organization is reset with the same license, fetched once beforehand.
				Organization.All.ForEach(organization => _defaultRolesSetup.ResetDefaultRoles(organization, license));
				ShowSimpleMessage(SecurityText.Title_DefaultRolesReset, SecurityText.Message_DefaultRolesReset);
			}
		}

		public void ShowSimpleMessageHandler(object sender, SimpleMessageEventArgs args)
		{
			ShowSimpleMessage(args.Title, args.Message);
		}

		private void ShowSimpleMessage(string title, string message)
		{
			if (PortalSwitch.ReactSimpleMessage.Enabled && _profile.IsUsingNewUI())
			{
				// Both strings are JavaScript-encoded so quotes and newlines cannot break the
				// single-quoted array literal.
				string paramsString = $"['{HttpUtility.JavaScriptStringEncode(title)}','{HttpUtility.JavaScriptStringEncode(message)}']";
				
				// need to wait for app body to be rendered because otherwise it never shows
				string registerCode = $"Sys.Application.add_init(function () {{ $(document).trigger('ShowSimpleMessage', {paramsString}); }});";

				// Also stored on window so client code that starts after the init event can still
				// pick up the message.
				string initialErrorMessage = $"window.initialErrorMessage = {paramsString};";

				BasePage bp = BasePage.GetCurrent(Page);
				bp.RegisterScriptBlock(registerCode + initialErrorMessage);
			}
			else
			{
				// A high nesting level keeps the message above other open popups.
				_simpleMessagePopup.NestingLevel = 10;
				_simpleMessagePopup.Show(new SimpleMessageBoxDisplayArgs()
				{
					Title = title,
					Message = message,
					PredefinedOptions = SimpleMessageBoxOptions.Ok,
				});
			}
		}

		/// <summary>
		/// Recreates the folder tree on disk: subfolders become directories and other resources
		/// become .xml files.
		/// </summary>
		private static void SaveFolderRecursive(string filePath, Folder folder)
		{
			// CreateDirectory does nothing if the directory already exists, so a rerun overwrites
			// files instead of failing.
			Directory.CreateDirectory(filePath);
			foreach (Resource item in folder.GetChildResources())
			{
				if (item is Folder childFolder)
				{
					// Subfolder names are not escaped, unlike file names below.
					SaveFolderRecursive(filePath + "\\" + item.Name.Value, childFolder);
					continue;
				}

				if (item is ExpressionTemplate expressionTemplate)
				{
					// Sets UniqueId from Id before serializing, so the exported XML carries the
					// template's identifier.
					expressionTemplate.UniqueId = expressionTemplate.Id.ToString();
				}
				// Items with the same name in one folder write to the same file, and the last one
				// wins.
				item.Serialize().Save(filePath + "\\" + (item.Name.Value + ".xml").EscapeForWindowsFileName());
			}
		}
	}
}
