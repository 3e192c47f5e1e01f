/*
 * Exposes Organization.Current through an interface registered as a single instance.
 */
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Security
{
   [SingleInstance(As = new[] {typeof(IStaticOrganizationProvider)})]
   public class StaticOrganizationProvider : IStaticOrganizationProvider
   {
      public Organization Organization
      {
         get
         {
            // This is read on each access and never captured.
            return Organization.Current;
         }
      }
   }
}
