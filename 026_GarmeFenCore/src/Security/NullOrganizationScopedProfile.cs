/*
 * A placeholder organization-scoped profile that returns the null profile options, no personal
 * folder and the null organization. OrganizationProfile falls back to it.
 */
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Security
{
   public class NullOrganizationScopedProfile : IOrganizationScopedProfile
   {
      public IProfileOptions Options
      {
         get { return ProfileOptions.Null; }
      }

      public PersistedObjectReference<Folder> PersonalFolder
      {
         get { return null; }
      }

      public IOrganization Organization
      {
         get { return GarmeFen.Core.Security.Organization.Null; }
      }
   }
}
