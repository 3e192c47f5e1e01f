/*
 * Builds the Theme client object by turning the theme manager's flat, dot-separated component keys
 * into a nested JSON object.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using GarmeFen.Resources.Themes;
using Pelvazo.Collections;
using Pelvazo.Web.Core.Scripts;

namespace GarmeFen.Portal.Models
{
	public class ThemeComponentsClientObjectBuilder : IClientObjectBuilder
	{
		private readonly IThemeManager _themeManager;

		public ThemeComponentsClientObjectBuilder(IThemeManager themeManager)
		{
			_themeManager = themeManager;
		}

		public string Id => "Theme";
		public Pelvazo.Caching.PelvazoCacheDependency CacheDependency => null;
		public Pelvazo.Caching.CacheExpireType CacheExpireType => Pelvazo.Caching.CacheExpireType.Sliding;
		public string CacheKey => string.Empty;
		public bool OverridesExisting => true;

		public object Build()
		{
			var themeNamespace = new JObject();

			foreach (var component in _themeManager.ClientComponents())
			{
				// For example, key "chart.axis.color" with value "red" becomes
				// {"chart":{"axis":{"color":"red"}}}.
				AddComponentValue(themeNamespace, component.Key.Split('.'), component.Value);
			}

			return themeNamespace;
		}

		private static void AddComponentValue(JObject themeNamespace, IEnumerable<string> keyParts, string componentValue)
		{
			// On the last key part, the string value is set, replacing any earlier entry under
			// that name.
			if (keyParts.IsSingular())
			{
				themeNamespace[keyParts.Single()] = componentValue;
				return;
			}

			// Otherwise it takes or creates the child object named by the first part and recurses
			// with the remaining parts. Keys that share a prefix therefore share one nested
			// object.
			AddComponentValue((JObject) themeNamespace.GetOrCreateNew(keyParts.First(), () => new JObject()), keyParts.Skip(1), componentValue);
		}
	}
}
