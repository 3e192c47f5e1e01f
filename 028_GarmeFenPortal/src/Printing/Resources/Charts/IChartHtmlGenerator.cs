using GarmeFen.Core;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.Charts
{
	/// <summary>
	/// Creates the html for a chart for printing with specified viewport size
	/// </summary>
	public interface IChartHtmlGenerator
    {
		/// <summary>
		/// Creates the html for a chart for printing with specified viewport size
		/// </summary>
		string GenerateHtml(CellSetResource cellSetResource, Size<Pixels> size);
    }
}
