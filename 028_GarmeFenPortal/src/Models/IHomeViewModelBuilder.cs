/*
 * Create returns a HomeViewModel in one call.
 */
namespace GarmeFen.Portal.Models;

public interface IHomeViewModelBuilder
{
    HomeViewModel Create();
}
