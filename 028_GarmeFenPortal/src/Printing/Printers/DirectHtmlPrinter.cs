/*
 * Renders a value to an HTML file rather than a PDF. Page settings come from the provider, and the
 * HTML comes from a BrowserPrintPageRenderer resolved inside a print scope opened for the value.
 * The text is then written to bytes through a stream writer.
 */
using System.IO;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using Pelvazo.Text;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Printing.Printers
{
    public class DirectHtmlPrinter<T> : IFilePrinter<T>
	{
		private IPrintScope<T> m_PrintScope;
		private PrintPageInfoProvider m_PrintPageInfoProvider;

		public DirectHtmlPrinter(
			[NotNull] IPrintScope<T> printScope,
			[NotNull] PrintPageInfoProvider printPageInfoProvider)
		{
			m_PrintScope = printScope;
			m_PrintPageInfoProvider = printPageInfoProvider;
		}


		#region Implementation of IFilePrinter

		public IFile Print(string fileName, T value)
		{
			string html = PrintHtml(value);

			using (var ms = new MemoryStream())
			using (var writer = new StreamWriter(ms))
			{
				writer.Write(html);
				writer.Flush();

				// The file name is escaped for Windows first. The bytes are copied out of the
				// stream after the writer flushes, so disposing the stream afterwards does not
				// affect them.
				return new HtmlFile(fileName.EscapeForWindowsFileName(), ms.ToArray());
			}
		}

		private string PrintHtml(T value)
		{
			var printInfo = m_PrintPageInfoProvider.Get(value);

			// The renderer is resolved and used inside the scope, and the scope is disposed once
			// the HTML string is returned.
			using (var scope = m_PrintScope.BeginScope(value))
			{
				var printer = scope.Resolve<BrowserPrintPageRenderer>();
				return printer.PrintForPage(printInfo);
			}
		}

		#endregion
	}
}
