using System.DirectoryServices.AccountManagement;
using System.Security.Claims;
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Security;

/// <summary>
/// Signs a user in with a domain account (WindowsAuthentication's login form): the credentials are checked against
/// the domain ("DOMAIN\user", or the server's own domain for a bare name) through PrincipalContextWrapper, and the
/// identity carries the account's name and SID as a Windows identity's claims do. A refused check, an unknown account
/// or an unreachable domain gives the failure text. Written from its caller.
/// </summary>
[SingleInstance(As = new[] { typeof(IActiveDirectoryAuthenticationService) })]
public class ActiveDirectoryAuthenticationService : IActiveDirectoryAuthenticationService
{
    public OneOf.OneOf<ClaimsIdentity, string> Authenticate(string authenticationType, string username, string password)
    {
        var separator = username.IndexOf('\\');
        var domain = separator < 0 ? null : username.Substring(0, separator);
        var accountName = username.Substring(separator + 1);
        try
        {
            using var context = new PrincipalContext(ContextType.Domain, domain);
            if (!new PrincipalContextWrapper(context).ValidateCredentials(accountName, password))
                return "The user name or password is incorrect.";

            using var user = UserPrincipal.FindByIdentity(context, accountName);
            if (user?.Sid == null)
                return $"The account {username} was not found.";

            var identity = new ClaimsIdentity(authenticationType);
            identity.AddClaim(new Claim(ClaimTypes.Name, domain == null ? user.SamAccountName : $@"{domain}\{user.SamAccountName}"));
            identity.AddClaim(new Claim(ClaimTypes.PrimarySid, user.Sid.Value));
            identity.AddClaim(new Claim(ClaimTypes.NameIdentifier, user.Sid.Value));
            return identity;
        }
        catch (PrincipalException e)
        {
            return e.Message;
        }
    }
}
