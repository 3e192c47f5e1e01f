/*
 * Prints an error model as a standalone PDF. The error view is rendered to a fragment, wrapped
 * into a full print page at the printable width, and converted using the same page info. Unlike
 * ErrorHtmlFragmentFactory, this class uses the model's message as given, with no prefix added.
 */
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Models;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Portal.Printing.Printers;
using GarmeFen.Resources.Printing;
namespace GarmeFen.Portal.Printing.Resources.Errors
{
	public class ErrorPrinter : IPrinter<PrintErrorModel>
	{
		private ErrorPrintPageFactory printPageFactory;
		private IHtmlToPdfConverter converter;
		private IRazorViewRenderer viewRenderer;
		
		public ErrorPrinter(ErrorPrintPageFactory printPageFactory, IHtmlToPdfConverter converter, IRazorViewRenderer viewRenderer)
		{
			this.printPageFactory = printPageFactory;
			this.converter = converter;
			this.viewRenderer = viewRenderer;
		}

		public IPdfDocument Print(PrintErrorModel value, IPrintPageInfo info)
		{
			// Only the printable width shapes the page HTML; info itself goes on to the converter.
			Size<Pixels> pageSize = info.GetPrintableAreaSize();
			string printHtml = printPageFactory.Create(ErrorFragment(value), pageSize.Width);
			return converter.Print(printHtml, info);
		}

		private IScriptedHtmlFragment ErrorFragment(PrintErrorModel model)
		{
			return new ScriptedHtmlFragment(viewRenderer.Render(model, "~/Views/Print/Error.cshtml"));
		}
	}
}
