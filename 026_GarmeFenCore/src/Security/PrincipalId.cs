/*
 * Identifies a directory principal by context type, context name, identity type and identity, and
 * can be serialized to XML with Identity as an attribute. It is built either from a directory
 * IPrincipal, always keyed by SID, or by parsing a user-name string. Context names are resolved to
 * the machine name for local accounts or to the name a domain context reports, and a static cache
 * holds normalized context names. Equality and hashing use only ContextName and Identity, so two
 * ids that differ only in ContextType or IdentityType are equal.
 */
using System;
using System.Collections.Concurrent;
using System.DirectoryServices.AccountManagement;
using System.Xml.Serialization;
using GarmeFen.Core.Resources;
using Pelvazo.Text;
using Serilog;

namespace GarmeFen.Core.Security
{
    [Serializable]
    [XmlRoot(Namespace = PrincipalIdNamespace)]
    public class PrincipalId : IAuthenticationId
    {
        public const string PrincipalIdNamespace = "urn:Schemas-Pelvazo-BI-PrincipalId";
        internal const string NTAuthorityDomain = "NT AUTHORITY";
        
        public PrincipalId()
        {
        }

        public PrincipalId(IPrincipal principal)
        {
            // ContextType must be set first because GetContextName uses it to decide between a
            // machine lookup and a domain lookup.
            ContextType = principal.Context.ContextType;
            ContextName = GetContextName(ContextType, principal.Context.Name);
            IdentityType = System.DirectoryServices.AccountManagement.IdentityType.Sid;
            Identity = principal.Sid.Value;
        }

        public ContextType? ContextType { get; set; }
        public string ContextName { get; set; }
        public IdentityType? IdentityType { get; set; }

        [XmlAttribute]
        public string Identity { get; set; }

        /// <summary>
        /// Parses user names of the form domain\username and "context, identity".
        /// Any other name, such as a user principal name, is used as is.
        /// </summary>
        public static PrincipalId FromUserName(string userName)
        {
            var principalId = new PrincipalId();
            var locationNameUserName = userName.Split('\\');
            var windowsFormatIdentity = userName.Split(',');
            string contextName = null;
            
            if (locationNameUserName.Length == 2)
            {
                principalId.IdentityType = System.DirectoryServices.AccountManagement.IdentityType.SamAccountName;
                // Trim only removes leading and trailing backslashes, so for "CORP\alice" Identity
                // stays "CORP\alice" with the domain prefix and contextName is "CORP".
                principalId.Identity = userName.Trim('\\');
                contextName = locationNameUserName[0];
            }
            else if (windowsFormatIdentity.Length == 2)
            {
                // For "CORP, X" both parts are trimmed, giving Identity "X" with IdentityType Sid
                // and context "CORP".
                principalId.Identity = windowsFormatIdentity[1].Trim();
                principalId.IdentityType = System.DirectoryServices.AccountManagement.IdentityType.Sid;
                contextName = windowsFormatIdentity[0].Trim();
            }
            else
            {
                // Any other form, such as a user principal name, leaves ContextType, ContextName
                // and IdentityType null.
                principalId.Identity = userName;
            }

            if (contextName.IsNotEmpty())
            {
                principalId.ContextType = GetContextType(contextName);
                principalId.ContextName = GetContextName(principalId.ContextType, contextName);
            }

            return principalId;
        }

        public static ContextType GetContextType(string name)
        {
            // The NT AUTHORITY match is case-sensitive, while the machine name match ignores case.
            // Every other name, including an empty one, is treated as a domain.
            if (name == NTAuthorityDomain || 
                string.Equals(name, Environment.MachineName, StringComparison.OrdinalIgnoreCase))
            {
                return System.DirectoryServices.AccountManagement.ContextType.Machine;
            }

            return System.DirectoryServices.AccountManagement.ContextType.Domain;
        }

        public static string GetContextName(ContextType? contextType, string contextName)
        {
            // A null contextType is not Machine, so it takes the domain lookup below.
            if (contextType == System.DirectoryServices.AccountManagement.ContextType.Machine)
            {
                if (contextName == NTAuthorityDomain)
                {
                    return NTAuthorityDomain;
                }

                // For a local account the result is Environment.MachineName, which gives machine
                // names a single spelling no matter how the input was cased.
                return Environment.MachineName;
            }

            try
            {
                var principalContext = PrincipalHelper.GetContext(System.DirectoryServices.AccountManagement.ContextType.Domain, contextName);
                if (principalContext != null)
                {
                    return principalContext.Name;
                }
            }
            catch(Exception e)
            {
                Log.Error(e, "Could not get AD context name {ContextType} {ContextName}", contextType, contextName);
            }

            // Reached when the domain context is null or the lookup threw; the input name is
            // returned unchanged.
            return contextName;
        }

        public static string GetNormalizedUsername(string userName)
        {
            // Example: "corp\alice" becomes the normalized context name, a backslash and "alice",
            // all upper-cased with the invariant culture. Any other form is only upper-cased.
            if (userName.IsNullOrEmpty())
            {
                return null;
            }

            var result = userName;
            var split = userName.Split('\\');
            if (split.Length == 2)
            {
                result = GetNormalizedContextName(split[0]) + "\\" + split[1];
            }

            return result.ToUpperInvariant();
        }

        /// <summary>
        /// Cache keyed by the raw, case-sensitive context name, so "corp" and "CORP" are resolved
        /// and stored separately. A lookup that failed also stores the input name, so that failure
        /// is not retried.
        /// </summary>
        private static ConcurrentDictionary<string, string> _normalizedContextNames = new ConcurrentDictionary<string, string>();

        public static string GetNormalizedContextName(string name)
        {
            if (!_normalizedContextNames.ContainsKey(name))
            {
                var contextType = GetContextType(name);

                _normalizedContextNames[name] = GetContextName(contextType, name);
            }

            return _normalizedContextNames[name];
        }

        public string Provider
        {
            // The full name of the runtime type, so a subclass reports its own name.
            get { return GetType().ToString(); }
        }

        public override string ToString()
        {
            // Gives the "context, identity" form that FromUserName accepts.
            return ContextName + ", " + Identity;
        }

        public override bool Equals(object obj)
        {
            var id = obj as PrincipalId;
            return id != null && AreEqual(this, id);
        }

        public override int GetHashCode()
        {
            // A null ContextName and an empty one both hash as a leading backslash, which matches
            // AreEqual treating null and empty context names as equal.
            return (ContextName + "\\" + Identity).GetHashCode();
        }

        public static bool operator ==(PrincipalId principalIdA, PrincipalId principalIdB)
        {
            return AreEqual(principalIdA, principalIdB);
        }

        public static bool operator !=(PrincipalId principalIdA, PrincipalId principalIdB)
        {
            return !(principalIdA == principalIdB);
        }

        public static bool AreEqual(PrincipalId principalIdA, PrincipalId principalIdB)
        {
            // The casts to object compare references and avoid calling the overloaded == operator,
            // which would recurse back into this method.
            if ((Object) principalIdA == (object) principalIdB)
            {
                return true;
            }
			
            if ((object) principalIdA == null || (object) principalIdB == null)
            {
                return false;
            }

            // Identity and ContextName are compared case-sensitively with the invariant culture.
            // Context names match when both are null or empty, or when they are equal strings.
            return (principalIdA.Identity.Equals(principalIdB.Identity, StringComparison.InvariantCulture) &&
                   ((String.IsNullOrEmpty(principalIdA.ContextName) &&
                     String.IsNullOrEmpty(principalIdB.ContextName)) || (principalIdA.ContextName != null &&
                                                                         principalIdA.ContextName.Equals(
                                                                             principalIdB.ContextName,
                                                                             StringComparison.InvariantCulture))));
        }
    }
}
