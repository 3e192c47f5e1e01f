/*
 * Splits one scorecard print model into a sequence of models, using the measurements, the pixel
 * page height and the title offset.
 */
using System.Collections.Generic;
using GarmeFen.Core;
using GarmeFen.Portal.Pages.Printing;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.Scorecards
{
	public interface IScorecardPaginator
    {
		/// <param name="titleOffset">Page offset brought on by the title.</param>
		IEnumerable<IScorecardPrintModel> Paginate(IScorecardPrintModel model, ScorecardMeasurement measurements, Pixels pageHeight, Pixels titleOffset);
    }
}
