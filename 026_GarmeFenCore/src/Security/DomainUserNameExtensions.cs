/*
 * Rewrites a user name into domain form when a principal lookup places it in a domain context.
 * Otherwise it returns the name unchanged.
 */
using System.DirectoryServices.AccountManagement;
using JetBrains.Annotations;
using Pelvazo.Text;
using Pelvazo.Security;

namespace GarmeFen.Core.Security
{
   public static class DomainUserNameExtensions
   {
      [Pure, NotNull]
      public static string FixDomainUserName([NotNull] this string value)
      {
         // Null or empty input gives an empty string rather than null, which keeps the NotNull
         // contract.
         if (value.IsNullOrEmpty()) return string.Empty;

         IPrincipal principal = PrincipalHelper.FindPrincipal(PrincipalId.FromUserName(value));

         if (principal != null && principal.Context != null && principal.Context.ContextType == ContextType.Domain)
         {
            return Pelvazo.Security.DomainUserNameExtensions.DomainUserName(principal.Context.Name, Pelvazo.Security.DomainUserNameExtensions.GetUserName(value));
         }

         return value;
      }
   }
}
