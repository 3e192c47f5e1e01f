/*
 * A parameterless callback that returns cube connections, so each call can yield a fresh list.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources.DataSources;

namespace GarmeFen.Resources.DataSources
{
    [Serializable]
    public delegate IEnumerable<ICubeConnectionInfo> ConnectionsDelegate();
}
