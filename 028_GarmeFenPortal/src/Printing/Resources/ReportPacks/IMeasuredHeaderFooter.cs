/*
 * Exposes the measured header and footer heights in pixels.
 */
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Resources.ReportPacks
{
	public interface IMeasuredHeaderFooter
	{
		Pixels HeaderHeight { get; }
		Pixels FooterHeight { get; }
	}
}
