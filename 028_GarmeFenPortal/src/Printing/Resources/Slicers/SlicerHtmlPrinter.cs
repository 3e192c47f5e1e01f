/*
 * Prints a slicer as HTML: it builds the slicer's view model, renders the Razor print view with
 * it, and wraps the resulting markup in a printable document.
 */
using System;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Portal.Printing.Printers;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.Slicers
{
    public class SlicerHtmlPrinter : IHtmlPrinter
    {
        private readonly ISlicerPrintViewModelBuilder _slicerPrintViewModelBuilder;
        private readonly IRazorViewRenderer _razorViewRenderer;

        public SlicerHtmlPrinter(ISlicerPrintViewModelBuilder slicerPrintViewModelBuilder, IRazorViewRenderer razorViewRenderer)
        {
            // Null collaborators are rejected at construction.
            if (slicerPrintViewModelBuilder == null) throw new ArgumentNullException("slicerPrintViewModelBuilder");
            if (razorViewRenderer == null) throw new ArgumentNullException("razorViewRenderer");


            _slicerPrintViewModelBuilder = slicerPrintViewModelBuilder;
            _razorViewRenderer = razorViewRenderer;
        }

        public IPrintableHtmlDocument Print(Size<Pixels> pageSize)
        {
            var viewModel = _slicerPrintViewModelBuilder.Build();
            // The rendered markup becomes a fragment with no style sheets and no client object
            // builders.
            return new PrintableHtmlDocument(new ScriptedHtmlFragment(_razorViewRenderer.Render(viewModel, "~/Views/Slicer/Print.cshtml")));
        }
    }
}
