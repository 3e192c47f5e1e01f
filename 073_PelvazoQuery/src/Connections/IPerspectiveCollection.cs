/*
 * Collection of perspectives that can also be indexed by perspective id.
 */
using System;
using System.Collections.Generic;

namespace Pelvazo.Query.Connections
{
    public interface IPerspectiveCollection : ICollection<IPerspective>
    {
        IPerspective this[Guid id] { get; }
    }
}
