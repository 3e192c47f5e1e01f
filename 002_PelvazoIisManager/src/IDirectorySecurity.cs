/*
 * Contract for granting or denying file-system rights on a path, to an account given either by
 * name or as a well-known built-in SID type.
 */
using System.Security.AccessControl;
using System.Security.Principal;

namespace Pelvazo.IisManager
{
    public interface IDirectorySecurity
    {
        void SetPermissions(string path, string account, FileSystemRights rights, AccessControlType controlType);

        void SetPermissions(string path, WellKnownSidType builtinAccount, FileSystemRights rights, AccessControlType controlType);
    }
}
