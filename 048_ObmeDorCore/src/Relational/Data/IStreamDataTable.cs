using System.Collections.Generic;
using JetBrains.Annotations;
using MustUseReturnValueAttribute = Pelvazo.Attributes.MustUseReturnValueAttribute;

namespace ObmeDor.Core.Relational.Data
{
    /// <summary>
    /// A streaming table whose schema holds full column definitions.
    /// </summary>
    public interface IStreamDataTable
    {
        /// <summary>
        /// The schema for this table. This is not loaded in advance for all table types - be sure to read the actual type
        /// </summary>
        IStreamDataTableSchema Schema { get; }
        /// <summary>
        /// Returns an iterator for the rows. WARNING: This is a streaming interface - typical IEnumberable rules apply
        /// </summary>
        [MustUseReturnValue("The rows must be iterated to run the query execution or retrieve the values")]
        IEnumerable<IDataRow> Rows { get; }
    }
}
