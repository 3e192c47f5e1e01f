/*
 * Wraps another printable document and passes every member through unchanged except StyleSheets.
 * That member returns the wrapped document's sheets with one extra global sheet at the end. Pages,
 * scripts and client object builders come straight from the wrapped document on each read.
 */
using System.Collections.Generic;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using Pelvazo.Collections;
using Pelvazo.Web.Core.Scripts;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Printing
{
	public class GloballyStyledDocument : IPrintableHtmlDocument
	{
		#region Fields

		private readonly IPrintableHtmlDocument _decorated;
		private readonly IStyleSheet _globalStyle;

		#endregion

		#region Constructors

		public GloballyStyledDocument(IPrintableHtmlDocument decorated, IStyleSheet globalStyle)
		{
			// A wrapped document is required because every member reads through it.
			if (decorated == null)
				throw new System.ArgumentNullException("decorated");
			_decorated = decorated;
			_globalStyle = globalStyle;
		}

		#endregion

		#region Properties

		public IReadOnlyList<IScriptedHtmlFragment> AllPages
		{
			get { return _decorated.AllPages; }
		}

		public IEnumerable<IStyleSheet> StyleSheets
		{
			// The global sheet is appended last, after all of the wrapped document's sheets.
			get { return _decorated.StyleSheets.Append(_globalStyle); }
		}

		public PrintScriptBundles Scripts
		{
			get { return _decorated.Scripts; }
		}

		public IEnumerable<IClientObjectBuilder> ClientObjectBuilders
		{
			get { return _decorated.ClientObjectBuilders; }
		}

		public IEnumerable<string> PageContents
		{
			get { return _decorated.PageContents; }
		}

		#endregion
	}
}
