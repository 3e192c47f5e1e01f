using System.Collections.Generic;
using System.Linq;
using System.Text;
using GarmeFen.Portal.Helpers;
using GarmeFen.Resources;
using GarmeFen.Resources.Themes;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
	//Currently, this class is used to generate CSS that we want to emit into the rendered html.
	public class PivotTableCssGenerator
	{
		/// <summary>
		/// Outer key is a selector group (comma-separated selectors), inner key a CSS property
		/// name; later values for the same property overwrite earlier ones.
		/// </summary>
		protected Dictionary<string, Dictionary<string, string>> _cssStyles;
		
		public PivotTableCssGenerator(IThemeManager themeManager, string contentBlockId)
		{
			_themeManager = themeManager;
			_contentBlockId = contentBlockId;
			_cssStyles = [];
		}
		
		/// <summary>
		/// Order must match the StyleProperty enum: its numeric value indexes this array, and
		/// values past the end are not CSS properties.
		/// </summary>
		private static readonly string[] CssProperty = ["font-family", "font-size", "font-weight", "font-style", "color", "background-color", "width", "height", "padding-left", "text-decoration", "border-right-width", "border-bottom-width", "border-left-width", "border-top-width",
			"border-right-color", "border-bottom-color", "border-left-color", "border-top-color", "border-right-style", "border-bottom-style", "border-left-style", "border-top-style", "padding", "text-align", "overflow", "display", "max-width", "max-height", "line-height", "text-indent"];

		private static int _cssPropertyCount;
		
		private static bool IsCssProperty(StyleProperty property)
		{
			// Lazily cached; a zero count means not yet computed.
			if (_cssPropertyCount == 0)
			{
				_cssPropertyCount = CssProperty.Count();
			}
			
			// Enum values from the array length upward are filtered out, e.g. with 30 names, value
			// 30 and above are ignored.
			return (int)property < _cssPropertyCount;
		}
		
		private void SetStyle(string selector, StyleProperty styleProperty, string value)
		{
			_cssStyles[selector][CssProperty[(int)styleProperty]] = value;
		}
		
		public void AddStyle(string selector, IEnumerable<KeyValuePair<StyleProperty, string>> style)
		{
			// The selector is registered even if no property passes the filter, producing an empty
			// rule block.
			InitializeStylesForSelector(selector);
			style.Where(s => IsCssProperty(s.Key)).ForEach(s => SetStyle(selector, s.Key, s.Value));
		}
		
		public void AddStyle(string selector, StyleProperty styleProperty, string value)
		{
			if (IsCssProperty(styleProperty))
			{
				InitializeStylesForSelector(selector);
				SetStyle(selector, styleProperty, value);
			}
		}
		
		private void InitializeStylesForSelector(string selector)
		{
			if (_cssStyles.ContainsKey(selector) == false)
			{
				_cssStyles[selector] = [];
			}
		}
		
		public override string ToString()
		{
			StringBuilder buffer = new();
			foreach (string selectorGroup in _cssStyles.Keys)
			{
				//each selector has maybe a few more that are sharing the same set of properties, e.g. ".Cell, .TotalCell { color: red; }"
				string[] splitSelectors = selectorGroup.Split(",");
				for (int selectorIndex = 0; selectorIndex < splitSelectors.Length; selectorIndex++)
				{
					// Each selector is prefixed with the content block id so the rules only apply
					// inside this block, e.g. "a,b" becomes ".id a, .id b".
					buffer.Append(".", _contentBlockId, " ", splitSelectors[selectorIndex]);
					if (selectorIndex < splitSelectors.Length - 1)
					{
						buffer.Append(",\n");
					}
				}
				
				buffer.Append("\n{\n");
				Dictionary<string, string> propertiesForSelector = _cssStyles[selectorGroup];
				foreach (string property in propertiesForSelector.Keys)
				{
					//typically we store property values as a reference to a value defined in the theme manager
					//in the cases where we want to directly apply a style instead of using a style, we need to first resolve
					//a literal value from the reference.
					string resolvedValue = _themeManager.ResolveReference(propertiesForSelector[property], ComponentType.LayoutComponent);
					// Properties whose reference resolves to empty or whitespace are left out
					// rather than emitted without a value.
					if (resolvedValue.IsNotEmptyOrWhiteSpace())
					{
						buffer.Append("    ", property, ": ", resolvedValue, ";\n");
					}
				}
				
				buffer.Append("}\n");
			}
			
			return new CssMinifier().Minify(buffer.ToString());
		}
		
		private readonly IThemeManager _themeManager;
		
		private readonly string _contentBlockId;
	}
}
