/*
 * Holds the process-wide permissions service. When none is set, or it is set to null, reads fall
 * back to AllPermissionsService, which grants every permission.
 */
using System.Diagnostics.CodeAnalysis;

namespace GarmeFen.Core.Security
{
    public static class PermissionsService
    {
        private static IPermissionsService _current;

        public static IPermissionsService Current
        {
            get { return _current ?? AllPermissionsService.Instance; }
            [param: AllowNull]
            set { _current = value; }
        }
    }
}
