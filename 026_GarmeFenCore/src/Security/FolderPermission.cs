/*
 * Holds a permission action name with flags for whether it applies to public folders and to
 * personal folders, and gives it value equality. Two instances are equal only when their runtime
 * types match, their action names match ordinally and both flags match. The hash code mixes the
 * same three values, so equal instances hash alike and can be used as set or dictionary keys.
 */
using System;
using System.Xml.Serialization;
using Pelvazo.Attributes;
using Pelvazo.Time;

namespace GarmeFen.Core.Security
{
    [Serializable]
    public class FolderPermission
    {
        public FolderPermission(string actionName, bool applyToPublicFolder, bool applyToPersonalFolder)
        {
            PermissionAction = actionName;
            ApplyToPublicFolder = applyToPublicFolder;
            ApplyToPersonalFolder = applyToPersonalFolder;
        }

        /// <summary>
        /// Turns the enum member into its action name through Permissions.GetActionName and passes
        /// the rest on to the string constructor.
        /// </summary>
        public FolderPermission(Enum permissionAction, bool applyToPublicFolder, bool applyToPersonalFolder)
            : this(Permissions.GetActionName(permissionAction), applyToPublicFolder, applyToPersonalFolder)
        {
        }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor, and it then fills the properties
        /// through their public setters.
        /// </summary>
        [ForXmlSerializationOnly]
        public FolderPermission()
        {
        }

        public string PermissionAction { get; set; }
        public bool ApplyToPublicFolder { get; set; }
        public bool ApplyToPersonalFolder { get; set; }

        public override bool Equals(object obj)
        {
            if(obj == null)
            {
                return false;
            }

            if(ReferenceEquals(this, obj))
            {
                return true;
            }

            // The exact type check means a subclass instance never equals a base instance holding
            // the same values.
            if(obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((FolderPermission) obj);
        }

        protected bool Equals(FolderPermission other)
        {
            return string.Equals(PermissionAction, other.PermissionAction) &&
                   ApplyToPublicFolder.Equals(other.ApplyToPublicFolder) &&
                   ApplyToPersonalFolder.Equals(other.ApplyToPersonalFolder);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // A null action name hashes as 0. Each flag is folded in by multiplying by 397 and
                // XORing, and unchecked lets the product wrap.
                int hashCode = PermissionAction != null ? PermissionAction.GetHashCode() : 0;
                hashCode = (hashCode*397) ^ ApplyToPublicFolder.GetHashCode();
                hashCode = (hashCode*397) ^ ApplyToPersonalFolder.GetHashCode();
                return hashCode;
            }
        }

        public static bool operator ==(FolderPermission left, FolderPermission right)
        {
            // With two arguments this calls the static object.Equals, which handles null on either
            // side before calling the override.
            return Equals(left, right);
        }

        public static bool operator !=(FolderPermission left, FolderPermission right)
        {
            return !Equals(left, right);
        }
    }
}
