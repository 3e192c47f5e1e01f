/*
 * Ensures an organization profile through one parameterless void call.
 */
namespace GarmeFen.Portal.Pages.Diagnostics
{
    public interface IOrganizationProfileChecker
    {
        void EnsureOrganizationProfile();
    }
}
