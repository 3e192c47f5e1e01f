/*
 * Builds wrapped rich-text HTML fragments from either a rich-text object or a resource title. Both
 * public methods get their HTML from the resource HTML generator and share CreateFragment.
 * CreateFragment returns the empty fragment when there is no HTML. Otherwise it scans the HTML for
 * microchart elements to choose the script bundle and stylesheets, then wraps the result under the
 * name "rich-text".
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Pelvazo.Collections;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Printing.HtmlFragment;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using IStyleSheet = Pelvazo.Web.Core.StyleSheets.IStyleSheet;
using Less = Pelvazo.Web.Core.StyleSheets.Less;
using GarmeFen.Resources;
using GarmeFen.Resources.Printing;
using GarmeFen.Resources.RichTextObjects;
using Pelvazo.Text;
using Pelvazo.Web.Core.StyleSheets;
namespace GarmeFen.Portal.Printing.Resources.RichTexts
{
	public class RichTextHtmlFragmentFactory : IRichTextHtmlFragmentFactory
	{
		private IEmbeddedStyleSheetFactory cssFactory;
		private IResourceHtmlGenerator htmlGenerator;
		private IWrappedHtmlFragmentFactory wrappedHtmlFragmentFactory;
		
		public RichTextHtmlFragmentFactory(IEmbeddedStyleSheetFactory cssFactory, IResourceHtmlGenerator htmlGenerator, IWrappedHtmlFragmentFactory wrappedHtmlFragmentFactory)
		{
			this.cssFactory = cssFactory;
			this.htmlGenerator = htmlGenerator;
			this.wrappedHtmlFragmentFactory = wrappedHtmlFragmentFactory;
		}

		public IScriptedHtmlFragment Create(RichTextObject richTextObject, Resource tokenContext, Pixels pageWidth)
		{
			string resourceHtml = htmlGenerator.GetHtmlFromRichText(richTextObject, tokenContext, pageWidth);
			return CreateFragment(resourceHtml);
		}

		public IScriptedHtmlFragment CreateTitle(IHasTitle titledResource, Pixels pageWidth)
		{
			string html = htmlGenerator.GetHtmlFromTitle(titledResource, pageWidth);
			return CreateFragment(html);
		}

		private IScriptedHtmlFragment CreateFragment(string html)
		{
			// Null or empty HTML returns ScriptedHtmlFragment.Empty directly, skipping both the
			// stylesheets and the wrapper.
			if (html.IsNullOrEmpty())
			{
				return ScriptedHtmlFragment.Empty;
			}
			
			PrintScriptBundles microChartScripts = FindMicroChartScripts(html);
			// The fragment carries no client object builders; its only scripts are the bundle
			// detected in the HTML.
			var fragment = new ScriptedHtmlFragment(Styles(microChartScripts), microChartScripts, Enumerable.Empty<Pelvazo.Web.Core.Scripts.IClientObjectBuilder>(), html);
			return wrappedHtmlFragmentFactory.Create(fragment, "rich-text");
		}

		/// <summary>
		/// This is a lazy iterator: the stylesheets are fetched from this assembly's resources each
		/// time the sequence is enumerated, not when Styles is called.
		/// </summary>
		private IEnumerable<IStyleSheet> Styles(PrintScriptBundles microChartScripts)
		{
			yield return cssFactory.Get(GetType().Assembly, "GarmeFen.Portal.Styles.Print.RichTextObjectPrint.less");
			// The base rich-text print stylesheet is always included; the microchart stylesheet is
			// added only when the MicroChart flag was detected.
			if (microChartScripts.HasFlag(PrintScriptBundles.MicroChart))
			{
				yield return cssFactory.Get(GetType().Assembly, "GarmeFen.Portal.Styles.MicroCharts.less");
			}
		}

		/// <summary>
		/// Returns MicroChart when any element carries the microchart class, and None otherwise.
		/// </summary>
		private static PrintScriptBundles FindMicroChartScripts(string resourceHtml)
		{
			if (!AnyElementHasClass("microchart", resourceHtml))
			{
				return PrintScriptBundles.None;
			}
			
			return PrintScriptBundles.MicroChart;
		}

		private static bool AnyElementHasClass(string classToFind, string resourceHtml)
		{
			// Matches the class as a whole token inside a double-quoted class attribute, either
			// first in the list after optional spaces or after a space, and followed by a space or
			// the closing quote. For example, class="a microchart" matches, while
			// class="microcharts" and a single-quoted attribute do not.
			string pattern = "class=(\"[ ]*|\"[^\"]* )" + classToFind + "[ \"]";
			return Regex.IsMatch(resourceHtml, pattern);
		}
	}
}
