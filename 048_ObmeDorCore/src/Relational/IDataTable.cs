using System.Collections.Generic;
using JetBrains.Annotations;
using MustUseReturnValueAttribute = Pelvazo.Attributes.MustUseReturnValueAttribute;

namespace ObmeDor.Core.Relational
{
    /// <summary>
    /// A table schema together with its row stream.
    /// </summary>
    public interface IDataTable
    {
        /// <summary>
        /// The schema for this table. This is not loaded in advance for all table types - be sure to read the actual type
        /// </summary>
        IDataTableSchema Schema { get; }
        /// <summary>
        /// Returns an iterator for the rows. WARNING: This is a streaming interface - typical IEnumberable rules apply
        /// </summary>
        [MustUseReturnValue("The rows must be iterated to run the query execution or retrieve the values")]
        IEnumerable<IDataRow> Rows { get; }
    }
}
