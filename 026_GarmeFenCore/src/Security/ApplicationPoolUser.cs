/*
 * Exposes the Windows identity the process runs under: its account name, and whether its SID is
 * the well-known network service SID.
 */
using System.Security.Principal;

using Autofac.AttributeExtensions;

using Pelvazo.Security;

namespace GarmeFen.Core.Security
{
   [SingleInstance(As = new[] { typeof(IApplicationPoolUser) })]
   public class ApplicationPoolUser : IApplicationPoolUser
   {
      readonly WindowsIdentityProvider _identityProvider = new WindowsIdentityProvider();

      public string UserName
      {
         get { return _identityProvider.CurrentIdentity.Name; }
      }

      public bool IsNetworkServiceAccount
      {
         // Each read asks the provider again, and this class caches nothing.
         get { return _identityProvider.Sid.IsWellKnown(WellKnownSidType.NetworkServiceSid); }
      }
   }
}
