/*
 * Pairs the per-cube missing-member lists with a flag saying whether to show a skipped-connection
 * warning.
 */
using System.Collections.Generic;

namespace GarmeFen.Portal.Controls.UserControls.Resolutions
{
    public class MissingMembersResult
    {
        public IEnumerable<ClientCubeMissingMembers> MissingMembersLists { get; set; }
        public bool ShowConnectionSkippedWarning { get; set; }
    }
}
