/*
 * Empty record that holds the payload of a new dashboard resource.
 */
namespace GarmeFen.Resources.Dashboards.New;

public record DashboardData()
{
}
