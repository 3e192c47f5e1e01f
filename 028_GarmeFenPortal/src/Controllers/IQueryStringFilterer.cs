/*
 * Accepts a filter string through SetFilter and returns nothing.
 */
namespace GarmeFen.Portal.Controllers
{
	public interface IQueryStringFilterer
	{
		void SetFilter(string filter);
	}
}
