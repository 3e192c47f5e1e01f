/*
 * Renders a fragment or a whole document into print page HTML. It creates a fresh model builder,
 * adds the content, sets the page width, builds the model and hands it to the view renderer.
 */
using System;
using GarmeFen.Portal.Pages.Printing;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing
{
	public class PrintPageFactory : IPrintPageFactory
	{
		#region Fields

		/// <summary>
		/// Called once per Create because a builder accumulates lists; reusing one would mix
		/// earlier content into later pages.
		/// </summary>
		private readonly Func<IPrintModelBuilder> _createModelBuilder;
		private readonly IPrintViewRenderer _printViewRenderer;

		#endregion

		#region Constructors

		public PrintPageFactory(Func<IPrintModelBuilder> createModelBuilder, IPrintViewRenderer printViewRenderer)
		{
			_createModelBuilder = createModelBuilder;
			_printViewRenderer = printViewRenderer;
		}

		#endregion

		#region Methods

		public string Create(IScriptedHtmlFragment fragment, Pixels pageWidth)
		{
			PrintModel printModel = _createModelBuilder().AddFragment(fragment).PageWidth(pageWidth).Build();
			return _printViewRenderer.Render(printModel);
		}

		public string Create(IPrintableHtmlDocument document, Pixels pageWidth)
		{
			PrintModel printModel = _createModelBuilder().AddDocument(document).PageWidth(pageWidth).Build();
			return _printViewRenderer.Render(printModel);
		}

		#endregion
	}
}
