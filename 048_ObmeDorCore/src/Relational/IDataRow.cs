/*
 * Row of values with settable indexed access and a read-only list of all values.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.Relational
{

    public interface IDataRow
    {
        object this[int index] { get; set; }
        IReadOnlyList<object> Values { get; }
    }
}
