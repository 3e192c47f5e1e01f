/*
 * A printable document holding its pages as scripted fragments, with the style sheets, script
 * bundle flags and client object builders it needs, and page contents as strings; it has the same
 * parts as a scripted fragment, at document scale.
 */
using System.Collections.Generic;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using Pelvazo.Web.Core.Scripts;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Printing
{
	public interface IPrintableHtmlDocument
	{
		IReadOnlyList<IScriptedHtmlFragment> AllPages { get; }
		IEnumerable<IStyleSheet> StyleSheets { get; }
		PrintScriptBundles Scripts { get; }
		IEnumerable<IClientObjectBuilder> ClientObjectBuilders { get; }
		IEnumerable<string> PageContents { get; }
	}
}
