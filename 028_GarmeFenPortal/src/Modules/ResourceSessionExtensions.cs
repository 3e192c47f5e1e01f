using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls;

namespace GarmeFen.Portal.Modules;

/// <summary>
/// The resource a state pocket (a resource view's slot in the session) shows is kept in the pocket
/// under <see cref="ResourceReferenceSessionKey"/>; print pages and view states find it from the
/// pocket's key.
/// </summary>
public static class ResourceSessionExtensions
{
	public const string ResourceReferenceSessionKey = "ResourceReference";

	/// <summary>The slot of a pocket holding the theme its view shows over the resource's own (a <see cref="ThemeStack"/>).</summary>
	public const string ThemeOverridesSessionKey = "ThemeOverrides";

	/// <summary>The pocket's resource, or null when the session holds no such pocket or resource.</summary>
	public static IResourceReference GetResourceReferenceFromSession(this string statePocketKey)
	{
		return StaticStatePocketProvider.GetSafe(statePocketKey)[ResourceReferenceSessionKey] as IResourceReference;
	}

	/// <summary>As <see cref="GetResourceReferenceFromSession"/>, and null for a null key.</summary>
	public static IResourceReference SafeGetResourceReferenceFromSession(this string statePocketKey)
	{
		return statePocketKey == null ? null : GetResourceReferenceFromSession(statePocketKey);
	}

	/// <summary>
	/// The themes kept in the pocket over the resource's own (a dashboard cell's, StatePocketDashboardCellManager);
	/// an empty stack is stored in the pocket when it holds none, so themes added to it stay.
	/// </summary>
	public static ThemeStack GetThemeOverrides(this IStatePocket statePocket)
	{
		if (!(statePocket[ThemeOverridesSessionKey] is ThemeStack themeOverrides))
		{
			themeOverrides = new ThemeStack();
			statePocket[ThemeOverridesSessionKey] = themeOverrides;
		}
		return themeOverrides;
	}
}
