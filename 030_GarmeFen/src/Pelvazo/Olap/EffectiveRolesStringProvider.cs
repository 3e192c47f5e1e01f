/*
 * Builds the Roles='...' connection-string clause from the role override or the cube's security
 * annotations. It returns null when neither applies, so callers can fall back to another
 * mechanism.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.DataSources;
using Pelvazo.Olap.Amo;
using Pelvazo.Query;
using static Pelvazo.Text.StringExtensions;

namespace Pelvazo.Olap
{
    [SingleInstance(As = new[] { typeof(IEffectiveRolesStringProvider) })]
    public class EffectiveRolesStringProvider : IEffectiveRolesStringProvider
    {
        private readonly IAmoDataManagerFactory _amoDataManagerFactory;
        private const string RestrictedRole = "$";

        public EffectiveRolesStringProvider(IAmoDataManagerFactory amoDataManagerFactory)
        {
            _amoDataManagerFactory = amoDataManagerFactory;
        }

        public string EffectiveRolesString(IDatabaseConnectionInfo connectionInfo, QueryUser queryUser)
        {
            // The role override takes precedence; otherwise annotations are read only when
            // annotation security is enabled.
            var roleString = connectionInfo.RoleOverride ??
                             (connectionInfo.DisableAnnotationSecurity ? null : RolesFromSecurityAnnotations(connectionInfo, queryUser));

            return roleString == null ? null : $"Roles='{roleString}'";
        }

        private string RolesFromSecurityAnnotations(IDatabaseConnectionInfo connectionInfo, QueryUser queryUser)
        {
            ISecurityAnnotationInfo securityAnnotationInfo;
            try
            {
                securityAnnotationInfo = _amoDataManagerFactory.Create(connectionInfo).FetchSecurityAnnotationInfo();
            }
            catch (OlapException amoOperationException)
            {
                throw new FetchEffectiveRolesFailedException(amoOperationException);
            }

            if (!securityAnnotationInfo.SecurityAnnotationExists) return null;

            // Example: roles Sales and Finance give Sales,Finance and the clause
            // Roles='Sales,Finance'. With no roles the join is empty and becomes null, so the
            // restricted role is used instead of dropping the clause.
            var rolesString = securityAnnotationInfo.UserRoles(queryUser)
                .Select(role => role.Name)
                .Join(",")
                .NullIfEmpty();

            // if user has no roles, restrict to no members
            return rolesString ?? RestrictedRole;
        }
    }
}
