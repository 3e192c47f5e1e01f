/*
 * Creates an Organization by name, and checks whether one with that name exists.
 */
using GarmeFen.Core.Security;

namespace GarmeFen.Portal.Helpers.Admin;

public interface IOrganizationCreator
{
    Organization CreateOrganization(string name);
    bool OrganizationExists(string name);
}
