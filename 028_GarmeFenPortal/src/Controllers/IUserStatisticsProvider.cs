/*
 * Returns UserStatistics synchronously and takes no arguments.
 */
namespace GarmeFen.Portal.Controllers
{
	public interface IUserStatisticsProvider
	{
		UserStatistics GetUserStatistics();
	}
}
