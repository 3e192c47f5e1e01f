using JetBrains.Annotations;

namespace GarmeFen.Core.Security
{
   /// <summary>
   /// Used to specify the organization (to pass to methods taking <see cref="IOrganizationSource"/>)
   /// </summary>
   public class SpecifiedOrganizationSource : IOrganizationSource
   {
      /// <summary>
      /// The organization is required non-null, and the property keeps it for the life of the
      /// instance.
      /// </summary>
      public SpecifiedOrganizationSource([NotNull] Organization organization)
      {
         Organization = organization;
      }

      [NotNull]
      public Organization Organization { get; private set; }
   }
}
