/*
 * A printable document built from one or more HTML fragments. Every member except AllPages is
 * recomputed on each read by combining the pages in their list order. Stylesheets and client
 * object builders are concatenated, script bundles are merged into one value, and page contents
 * are taken from each fragment.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using Pelvazo.Web.Core.Scripts;
using Pelvazo.Web.Core.StyleSheets;
using Pelvazo.Collections;

namespace GarmeFen.Portal.Printing
{
	public class PrintableHtmlDocument : IPrintableHtmlDocument
	{
		#region Constructors

		public PrintableHtmlDocument(IScriptedHtmlFragment page)
		{
			// A single fragment is wrapped in a one-element list so all members treat it like a
			// multi-page document.
			AllPages = page.ToEnumerable().ToList();
		}

		public PrintableHtmlDocument(IReadOnlyList<IScriptedHtmlFragment> pages)
		{
			AllPages = pages;
		}

		#endregion

		#region Properties

		public IReadOnlyList<IScriptedHtmlFragment> AllPages { get; private set; }

		public IEnumerable<IStyleSheet> StyleSheets
		{
			get { return AllPages.SelectMany(f => f.StyleSheets); }
		}

		public PrintScriptBundles Scripts
		{
			get { return AllPages.Select(f => f.Scripts).Union(); }
		}

		public IEnumerable<IClientObjectBuilder> ClientObjectBuilders
		{
			get { return AllPages.SelectMany(f => f.ClientObjectBuilders); }
		}

		public IEnumerable<string> PageContents
		{
			get { return AllPages.Select(f => f.Contents).NotNullOrEmpty(); }
		}

		#endregion
	}
}
