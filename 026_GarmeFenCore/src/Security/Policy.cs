/*
 * Describes a persisted security policy: its id, owning organization reference, user-to-role and
 * user-to-permission mappings, and viewer-access flag. Loading goes through the static
 * GetPolicyForRead, which the persisted-object attribute names and which delegates to the policy
 * data access. Derived properties classify the policy as global, organization root or system
 * resource policy by comparing ids, and that classification decides which mapping supplies its
 * principals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Pelvazo.Attributes;
using GarmeFen.Core.Logging;
using GarmeFen.Core.Persistence;
using Pelvazo.Exceptions;
using Pelvazo.Security;
using Pelvazo.Time;


namespace GarmeFen.Core.Security
{
    [Serializable]
    [XmlRoot(Namespace = Namespace)]
    [PersistedObjectGetMethod("GetPolicyForRead")]
    public class Policy : IPersistedObject
    {
        /// <summary>
        /// XML namespace shared by the serialized root element.
        /// </summary>
        internal const string Namespace = "urn:Schemas-Pelvazo-BI-Policy";
        bool _hasViewerAccess;

        [XmlIgnore]
        public string DatabaseRowVersion { get; set; }

        #region Initialization, Public Properties, and Equality

        private PersistedObjectReference<Organization> _organization = new();
        private UserRoleMapping _userRoleMapping = new();
        private UserPermissionMapping _userPermissionMapping = new();


        [ForXmlSerializationOnly]
        public Policy() { }

        public Guid Id { get; set; }

        public PersistedObjectReference<Organization> Organization
        {
            get { return _organization; }
            // Null is replaced by an empty reference, so Organization.Value can be read without
            // checking the reference itself.
            set { _organization = value ?? new PersistedObjectReference<Organization>(); }
        }

        public UserRoleMapping UserRoleMapping
        {
            get { return _userRoleMapping; }
            // Null is replaced by an empty mapping, keeping Principals from failing on global or
            // organization policies.
            set { _userRoleMapping = value ?? new UserRoleMapping(); }
        }

        public UserPermissionMapping UserPermissionMapping
        {
            get { return _userPermissionMapping; }
            set { _userPermissionMapping = value; }
        }

        /// <summary>
        /// HasViewerAccess implies that somewhere in the policy mapping, this policy's role or
        /// this policy's permissions are mapped to a user.
        /// Always false for the global policy.
        /// </summary>
        public bool HasViewerAccess
        {
            get
            {
                if (IsGlobalPolicy)
                {
                    return false;
                }
                return _hasViewerAccess;
            }
            set { _hasViewerAccess = value; }
        }

        public bool IsGlobalPolicy => Id == PolicyHelper.GlobalPolicyId;

        /// <summary>
        /// A policy is an organization policy when it is not global and is its organization's root
        /// policy; with no loaded organization this is false.
        /// </summary>
        public bool IsOrganizationPolicy => !IsGlobalPolicy && Organization.Value?.RootPolicy.Id == Id;

        public bool IsSystemResourcePolicy => Id == PolicyHelper.SystemResourcePolicy.Id;

        /// <summary>
        /// Null when the organization reference has no value.
        /// </summary>
        public Policy OrganizationPolicy => Organization.Value?.RootPolicy.PersistedValue;

        #endregion

        public static Policy GetPolicyForRead(Guid id)
        {
            return PolicyAccess.Instance.GetPolicyForRead(id);
        }

        public IEnumerable<SecurityPrincipal> Principals
        {
            get
            {
                // Global and organization root policies list the users in their role mapping;
                // other policies list the principals of their permission mapping, both copied into
                // new lists.
                if (IsGlobalPolicy || IsOrganizationPolicy)
                {
                    return UserRoleMapping.Users.ToList();
                }

                return UserPermissionMapping.SecurityPrincipals.ToList();
            }
        }
    }
}
