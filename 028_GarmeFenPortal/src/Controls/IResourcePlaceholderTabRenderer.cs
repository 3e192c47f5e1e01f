/*
 * Renders a resource reference as a tab at a given index within a placeholder and returns
 * AddTabInfo.
 */
using System;
using GarmeFen.Core.Resources;

namespace GarmeFen.Portal.Controls
{
	public interface IResourcePlaceholderTabRenderer
	{
		AddTabInfo RenderTab(IResourceReference resourceReference, Guid placeholderId, string placeholderClientId,int tabIndex);
	}
}
