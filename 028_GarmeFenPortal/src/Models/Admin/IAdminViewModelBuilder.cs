/*
 * Declares a builder that produces an AdminViewModel without taking any arguments.
 */
namespace GarmeFen.Portal.Models.Admin
{
    public interface IAdminViewModelBuilder
    {
        AdminViewModel Build();
    }
}
