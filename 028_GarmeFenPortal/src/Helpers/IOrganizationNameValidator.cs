/*
 * Decides whether a given organization name is valid.
 */
namespace GarmeFen.Portal.Helpers
{
    public interface IOrganizationNameValidator
    {
        bool IsValid(string name);
    }
}
