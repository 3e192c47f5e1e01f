using GarmeFen.Portal.Printing.HtmlFragment;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.Charts
{
	public interface IChartFragmentFactory
	{
		/// <summary>Creates an implementation of <see cref="HtmlFragment" /> containing css, js, and html for the chart.</summary>
		/// <remarks>
		/// It uses special devexpress code that is unique to the print designer, so it does not support slicers, does not support drilldown (or
		/// other interactive elements) and it only supports what is possible within a div (unless we change the way it is displayed).
		/// </remarks>
		IMeasuredHtmlFragment Print(Size<Pixels> chartSize);
	}
}
