/*
 * Upgrade takes no arguments and returns a sequence of Guids.
 */
using System;
using System.Collections.Generic;

namespace GarmeFen.Core.Resources
{
    public interface IAllResourcesUpgrader
    {
        IEnumerable<Guid> Upgrade();
    }
}
