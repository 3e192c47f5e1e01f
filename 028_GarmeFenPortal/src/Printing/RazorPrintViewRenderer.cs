/*
 * Renders a PrintModel to an HTML string with the Razor print view; the renderer is registered as
 * a single shared instance.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Pages.Printing;

namespace GarmeFen.Portal.Printing
{
	[SingleInstance(As = new[] { typeof(IRazorPrintViewRenderer) })]
	public class RazorPrintViewRenderer : IRazorPrintViewRenderer
	{
		private readonly IRazorViewRenderer _razorViewRenderer;

		public RazorPrintViewRenderer(IRazorViewRenderer razorViewRenderer)
		{
			_razorViewRenderer = razorViewRenderer;
		}

		public string Render(PrintModel printModel)
		{
			return _razorViewRenderer.Render(printModel, "~/Views/Print/Print.cshtml");
		}
	}
}
