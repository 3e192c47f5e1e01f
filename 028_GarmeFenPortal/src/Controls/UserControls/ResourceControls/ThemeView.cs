/*
 * Provides the server side of the theme design control. Populating control values and updating the
 * resource do nothing here. The script descriptor gives the client the applicable resource types,
 * plus the current and default theme components as JSON.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Resources.Themes;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls;

public class ThemeView : InteractiveResourceControl<Theme>
{
	public static IEnumerable<string> StyleSheets => [];

	public override IEnumerable<string> ResourceStyleSheets => StyleSheets;

	internal override void PopulateControlValues()
	{
	}

	public override void UpdateResource()
	{
	}

	protected override ExtractableScriptControlDescriptor ScriptControlDescriptor
	{
		get
		{
			var descriptor = new ExtractableScriptControlDescriptor(typeof(ThemeView).FullName!, ClientID);
			descriptor.AddProperty(nameof(ResourceInstance.ApplicableResourceTypes), ResourceInstance.ApplicableResourceTypes);

			descriptor.AddScriptProperty("DefaultTheme", DefaultThemeComponents().LegacyToJson());
			descriptor.AddScriptProperty("Theme", ResourceInstance.Components.LegacyToJson());

			return descriptor;
		}
	}

	/// <summary>
	/// Maps every key of the theme component key dictionary to the value that a newly built base
	/// theme holds for that key's component.
	/// </summary>
	private static Dictionary<string, string> DefaultThemeComponents()
	{
		var baseTheme = BaseThemeBuilder.BuildBaseTheme();
		return GarmeFen.Resources.Themes.ThemeComponents
			.Helper
			.KeyDictionary
			.ToDictionary(componentTuple => componentTuple.Key, componentTuple => baseTheme[componentTuple.Value]);
	}
}
