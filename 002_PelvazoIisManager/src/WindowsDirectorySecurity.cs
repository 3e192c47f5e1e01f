/*
 * Adds a file system access rule for one account to a directory's ACL. The rule is inherited by
 * subfolders and files.
 */
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace Pelvazo.IisManager
{
    public class WindowsDirectorySecurity : IDirectorySecurity
    {
        /// <summary>
        /// Reads the current ACL, adds the rule and writes the ACL back. AddAccessRule merges the
        /// rule into the existing rules rather than replacing them.
        /// </summary>
        public void SetPermissions(string path, string account, FileSystemRights rights, AccessControlType controlType)
        {
            var dinfo = new DirectoryInfo(path);
            var security = dinfo.GetAccessControl();
            security.AddAccessRule(new FileSystemAccessRule(account, rights,
                InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.None, controlType));
            dinfo.SetAccessControl(security);
        }

        public void SetPermissions(string path, WellKnownSidType builtinAccount, FileSystemRights rights, AccessControlType controlType)
        {
            var dinfo = new DirectoryInfo(path);
            var security = dinfo.GetAccessControl();
            // No domain SID is given. This is enough for the machine-level built-in accounts that
            // WebsiteManager passes.
            var identity = new SecurityIdentifier(builtinAccount, null);
            security.AddAccessRule(new FileSystemAccessRule(identity, rights,
                InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.None, controlType));
            dinfo.SetAccessControl(security);
        }
    }
}
