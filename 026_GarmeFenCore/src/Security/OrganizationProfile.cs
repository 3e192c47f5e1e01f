/*
 * Builds the current organization-scoped profile from the current profile and organization. When
 * either is missing, it gives a null-object profile.
 */
using JetBrains.Annotations;

namespace GarmeFen.Core.Security
{
   public static class OrganizationProfile
   {
      [NotNull]
      public static IOrganizationScopedProfile Current
      {
         get
         {
            if (Profile.Current != null && Organization.Current != null)
            {
               // Each read builds a new object, and nothing is cached.
               return new OrganizationScopedProfile(Profile.Current, Organization.Current);
            }
            return Null;
         }
      }

      [NotNull]
      public static IOrganizationScopedProfile Null
      {
         get
         {
            // This also builds a new instance on every read.
            return new NullOrganizationScopedProfile();
         }
      }
   }
}
