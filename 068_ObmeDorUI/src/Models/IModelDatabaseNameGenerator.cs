/*
 * Derives a database name from a model display name, its location and its organization.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;

namespace ObmeDor.UI.Models
{
    public interface IModelDatabaseNameGenerator
    {
        string DerivedDatabaseName(
            string modelDisplayName,
            Resource modelLocation, IOrganization organization);
    }
}
