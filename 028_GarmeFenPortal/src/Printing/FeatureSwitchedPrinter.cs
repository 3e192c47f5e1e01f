/*
 * Chooses the printer for each call: when the HtmlPrint portal switch is on, the direct HTML
 * printer handles the request; otherwise the Phantom PDF printer does. Both printers are injected
 * up front, and only one of them runs per call.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Printing.Phantom;
using GarmeFen.Portal.Printing.Printers;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Printing
{
	public class FeatureSwitchedPrinter<T> : IFilePrinter<T>
	{
		#region Fields

		private readonly PhantomPdfPrinter<T> _phantomPrinter;
		private readonly DirectHtmlPrinter<T> _htmlPrinter;

		#endregion

		#region Constructors

		public FeatureSwitchedPrinter(PhantomPdfPrinter<T> phantomPrinter, DirectHtmlPrinter<T> htmlPrinter)
		{
			_phantomPrinter = phantomPrinter;
			_htmlPrinter = htmlPrinter;
		}

		#endregion

		#region Methods

		public IFile Print(string fileName, T value)
		{
			// The switch is checked on every Print, so toggling it affects the next call without
			// rebuilding this object.
			if (PortalSwitch.HtmlPrint.Enabled)
				return _htmlPrinter.Print(fileName, value);

			return _phantomPrinter.Print(fileName, value);
		}

		#endregion
	}
}
