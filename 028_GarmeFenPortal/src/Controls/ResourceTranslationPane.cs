/*
 * Translation pane that serializes the given resource ids as its parameters JSON and loads the
 * resource translation template. It has no view state key or help tag, and its own full type name
 * serves as the client control type.
 */
namespace GarmeFen.Portal.Controls;

using System;
using System.Collections.Generic;
using System.Web.UI;
using GarmeFen.Portal.Client.ResourceTranslation;
using Pelvazo.JsonSerialization;

internal class ResourceTranslationPane : AngularBootstrapPane
{
	public ResourceTranslationPane(IEnumerable<Guid> resourceIds) : base(
		templatePath: @"BI/Portal/Client/ResourceTranslation/ResourceTranslation.html",
		title: ResourceTranslationText.Label_ResourceTranslation,
		imageContentPath: PortalContent.Images_Translation_svg,
		iconName: Pelvazo.Web.Core.IconNames.Translate,
		viewStateKey: null,
		legacyPaneHelpTag: null,
		parametersJson: resourceIds.PelvazoToCleanJson(),
		clientControlType: typeof(ResourceTranslationPane).FullName!)
	{
	}
}
