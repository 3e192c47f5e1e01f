/*
 * Derives page info from a value of any type.
 */
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing
{
	public interface IPrintPageInfoProvider
	{
		IPrintPageInfo Get(object value);
	}
}
