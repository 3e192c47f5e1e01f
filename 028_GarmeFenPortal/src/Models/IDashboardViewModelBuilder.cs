/*
 * Create returns a DashboardViewModel in one call.
 */
namespace GarmeFen.Portal.Models;

public interface IDashboardViewModelBuilder
{
    DashboardViewModel Create();
}
