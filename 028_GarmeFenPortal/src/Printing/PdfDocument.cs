/*
 * Two IPdfDocument implementations that pair a PDF stream with page information. PdfDocument holds
 * an explicit list with one entry per page. UniformPdfDocument holds a single page info plus a
 * count and expands them into a list on read. Both reject a null stream and return the held stream
 * as given.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing
{
	public class PdfDocument : IPdfDocument
	{
		#region Fields

		private readonly Stream _document;
		private readonly IReadOnlyList<IPrintPageInfo> _pages;

		#endregion

		#region Constructors

		public PdfDocument(Stream document, IReadOnlyList<IPrintPageInfo> pages)
		{
			if (document == null) throw new ArgumentNullException("document");
			if (pages == null) throw new ArgumentNullException("pages");
			_document = document;
			_pages = pages;
		}

		#endregion

		#region Properties

		public Stream Document
		{
			get { return _document; }
		}

		public IReadOnlyList<IPrintPageInfo> Pages
		{
			get { return _pages; }
		}

		#endregion
	}

	/// <summary>
	/// Used when every page shares the same layout, so only one IPrintPageInfo is stored.
	/// </summary>
	public class UniformPdfDocument : IPdfDocument
	{
		#region Fields

		private readonly Stream _document;
		private readonly IPrintPageInfo _pageInfo;
		private readonly int _pageCount;

		#endregion

		#region Constructors

		public UniformPdfDocument(Stream document, IPrintPageInfo pageInfo, int pageCount)
		{
			if (document == null) throw new ArgumentNullException("document");
			if (pageInfo == null) throw new ArgumentNullException("pageInfo");
			_document = document;
			_pageInfo = pageInfo;
			// The count is not validated here; it is only used when Pages is read.
			_pageCount = pageCount;
		}

		#endregion

		#region Properties

		public Stream Document
		{
			get { return _document; }
		}

		public IReadOnlyList<IPrintPageInfo> Pages
		{
			// Builds a new list on every read, holding the same page info reference repeated. For
			// example, a count of 3 gives three entries pointing to one object. A negative count
			// makes Enumerable.Repeat throw ArgumentOutOfRangeException at this point.
			get { return Enumerable.Repeat(_pageInfo, _pageCount).ToList(); }
		}

		#endregion
	}
}
