using System.DirectoryServices.AccountManagement;
using System.DirectoryServices.Protocols;
using System.Linq;
using Serilog;

namespace GarmeFen.Core.Security;
/// <summary>
/// Wraps a PrincipalContext behind IPrincipalContext; the context type and name are read through
/// from the wrapped context.
/// </summary>
public class PrincipalContextWrapper : IPrincipalContext {
    public PrincipalContextWrapper(PrincipalContext principalContext) {
        RealContext = principalContext;
    }

    /// <summary>
    /// Returns the directory's verdict on the credentials; exception types other than
    /// DirectoryOperationException reach the caller, as does any exception from the retry.
    /// </summary>
    public bool ValidateCredentials(string userName, string password) {
        try {
            return RealContext.ValidateCredentials(userName, password);
        } catch (DirectoryOperationException doe) {
            // A DirectoryOperationException from the plain check is not final: it is logged and
            // the same credentials are tried once more with Negotiate, Signing and Sealing, whose
            // result is returned as is.
            Log.Warning(doe, "Error validating credentials: {ResultCode}", doe.Response.ResultCode.ToString());
            /*         
               If we get one of the generic error codes like this one from search, it usually means that we hit an Active Directory write restriction—in other words, the AD policy doesn't allow us to update that field.
               A DirectoryOperationException with OperationsError (1) set is commonly caused by the use of ephemeral ports in LDAP connections. https://learn.microsoft.com/en-us/windows-server/administration/windows-commands/netsh-interface-ipv4-show-dynamicportrange, https://learn.microsoft.com/en-us/troubleshoot/windows-server/networking/default-dynamic-port-range-tcpip-chang
               This problem occurs on Windows XP- and Windows Server 2003-based computers when the ephemeral port range includes port 389 (LDAP). 
               This problem occurs if the client uses port 389 for the LDAP connection to Active Directory when the client has the same ephemeral port in use.https://learn.microsoft.com/en-US/troubleshoot/windows-server/identity/cross-forest-trust-fails-kerberos-negotiate://learn.microsoft.com/en-US/troubleshoot/windows-server/identity/cross-forest-trust-fails-kerberos-negotiate
            */
            return RealContext.ValidateCredentials(userName, password, ContextOptions.Negotiate | ContextOptions.Signing | ContextOptions.Sealing);// ValidateCredentials will silenty fail if the userName or password are null or emply strings. See https://msdn.microsoft.com/en-us/library/system.directoryservices.accountmanagement.principalcontext.validatecredentials(v=vs.110).aspx#Anchor_7
        }
    }

    /// <summary>
    /// The wrapped context passed in at construction; the property has no setter and the
    /// constructor does not check it for null.
    /// </summary>
    public PrincipalContext RealContext { get; }

    public ContextType ContextType {
        get { return RealContext.ContextType; }
    }

    public string Name {
        get { return RealContext.Name; }
    }
}
