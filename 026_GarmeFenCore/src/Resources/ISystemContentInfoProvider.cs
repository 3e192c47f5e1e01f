/*
 * Lists ISystemContentResourceInfo entries describing system content.
 */
using System.Collections.Generic;

namespace GarmeFen.Core.Resources
{
    public interface ISystemContentInfoProvider
    {
        IEnumerable<ISystemContentResourceInfo> GetSystemContentInfo();
    }
}
