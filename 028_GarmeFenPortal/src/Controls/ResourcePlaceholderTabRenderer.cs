/*
 * Turns a resource reference into the AddTabInfo the client needs. The builder makes the tab,
 * PlaceholderHelper converts it for the placeholder's client id, and the given index is then set
 * on the result.
 */
using System;
using GarmeFen.Core.Resources;

namespace GarmeFen.Portal.Controls
{
	public class ResourcePlaceholderTabRenderer : IResourcePlaceholderTabRenderer
	{
		private readonly ResourcePlaceholderTabBuilder _tabBuilder;

		public ResourcePlaceholderTabRenderer(ResourcePlaceholderTabBuilder tabBuilder)
		{
			_tabBuilder = tabBuilder;
		}

		public AddTabInfo RenderTab(IResourceReference resourceReference, Guid placeholderId, string placeholderClientId, int tabIndex)
		{
			var tabInfo = PlaceholderHelper.GenerateTabInfo(_tabBuilder.CreateTab(resourceReference, placeholderId), placeholderClientId);
			tabInfo.Index = tabIndex;
			return tabInfo;
		}
	}
}
