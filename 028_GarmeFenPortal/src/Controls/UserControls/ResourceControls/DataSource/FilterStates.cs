/*
 * Flags for filtering data-source items by deployment state, item kind and error state; values
 * combine with bitwise OR.
 */
using System;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.DataSource
{
    [Flags]
    public enum FilterStates
    {
        None = 0,

        Deploy = 1,
        DoNotDeploy = 2,
        NamedSets = 4,
        CalculatedMembers = 8,
        InError = 16,

        /// <summary>
        /// All sets every bit: 1 | 2 | 4 | 8 | 16 = 31.
        /// </summary>
        All = Deploy | DoNotDeploy | NamedSets | CalculatedMembers | InError
    }
}
