/*
 * Turns server-side ribbon tab changes and global option changes into a client refresh. Either
 * event sets an instance flag. On a postback, PreRender then queues a script that raises
 * OptionItemsChanged on the document.
 */
using System;
using GarmeFen.Portal.Pages;

namespace GarmeFen.Portal.Controls
{
	public class AngularRibbonManager : BaseControl, ICanHasStatePocket, IProvidesStatePocketKeys
	{
		private bool _refreshRequested;

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);

			EventManager.Current.RibbonTabChanged += OnRibbonTabChanged;
			EventManager.Current.GlobalOptionsChanged += (_, __) => _refreshRequested = true;
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			// The queued script waits for Sys.Application init and then defers once more with
			// setTimeout 0 before the event fires.
			if (!FirstTimeLoaded && _refreshRequested)
			{
				// only reload if we aren't coming in new
				BasePage.GetCurrent(Page).RegisterScriptBlock(
					"Sys.Application.add_init(function () { setTimeout(function() { $(document).trigger('OptionItemsChanged'); }, 0); });"
				);
			}
		}

		private void OnRibbonTabChanged(object sender, RibbonTabChangedEventArgs e)
		{
			// global - not per pane!
			GlobalOptions.ForPageKey(PageKey.Current).RequestRibbonTabChange(e.PreferredTab);
			_refreshRequested = true;
		}
	}
}
