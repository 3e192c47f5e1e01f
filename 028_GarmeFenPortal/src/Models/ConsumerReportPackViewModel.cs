/*
 * Tells a consumer report pack view whether slicers are shown inline.
 */
namespace GarmeFen.Portal.Models
{
	public class ConsumerReportPackViewModel
	{
		public bool ShowSlicersInline;
	}
}
