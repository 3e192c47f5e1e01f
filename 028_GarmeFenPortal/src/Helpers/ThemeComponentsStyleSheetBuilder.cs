/*
 * Turns the current theme's component values into a Less variable block and wraps it in a style
 * sheet tagged with the theme manager's hash. The Less text is computed on the first Build and
 * reused for the life of the instance, which is one per lifetime scope. The hash is read again on
 * every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Resources.Themes;
using GarmeFen.Resources.Themes.ThemeComponents;
using Pelvazo.Web.Core.LessCss;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Helpers
{
	[InstancePerLifetimeScope(As = new[] { typeof(IThemeComponentsStyleSheetBuilder), typeof(IStyleSheetBuilder) })]
	public class ThemeComponentsStyleSheetBuilder : IThemeComponentsStyleSheetBuilder
	{
		public static readonly string StyleSheetId = "ThemeComponents";
		IThemeManager _themeManager;
		Less _themeComponentsLess;

		public ThemeComponentsStyleSheetBuilder(IThemeManager themeManager)
		{
			_themeManager = themeManager;
		}

		/// <inheritdoc />
		public IStyleSheet Build()
		{
			var hash = _themeManager.Hash();
			var componentsLess = BuildThemeComponentsLess();
			return new CustomStyleSheet(StyleSheetId, componentsLess, hash);
		}

		Less BuildThemeComponentsLess()
		{
			return _themeComponentsLess ?? (_themeComponentsLess = LessHelper.BuildVariableDefinitions(ComponentValueMap()));
		}

		Dictionary<string, string> ComponentValueMap()
		{
			// Keys become variable names with dots replaced by dashes, so Header.Color gives
			// Header-Color. Two keys that map to the same name make ToDictionary throw.
			return Helper.KeyDictionary.ToDictionary(pair => FormatLessVariable(pair.Key), pair => ResolveComponent(pair.Value));
		}

		static string FormatLessVariable(string key)
		{
			return key.Replace('.', '-');
		}

		string ResolveComponent(Enum key)
		{
			var component = _themeManager[key];
			if (RequiresSingleQuotes(Helper.GetComponentType(key)))
			{
				// Image and font values are quoted, so foo.png becomes 'foo.png'.
				component = $"'{component}'";
			}
			return component;
		}

		static bool RequiresSingleQuotes(ComponentType componentType)
		{
			return componentType == ComponentType.Image ||
			       componentType == ComponentType.Font;
		}
	}
}
